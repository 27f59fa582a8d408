// Stand-in for Unity's 2D physics (not Unity's code). A box collider's world box is its size and
// offset scaled by the lossy scale and turned by the z angle, taken as an axis-aligned box. Trigger
// messages are sent by PlayerLoop; rays are cast here.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    /// <summary>Keeps what it is told; nothing moves by it.</summary>
    public sealed class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 Size => Vector2.zero;

        // The world box as its lowest and highest corners.
        internal (Vector2 min, Vector2 max) Box()
        {
            Vector3 scale = transform.lossyScale;
            Quaternion turn = Quaternion.Euler(0, 0, transform.eulerAngles.z);
            Vector3 centre = transform.position + turn * new Vector3(offset.x * scale.x, offset.y * scale.y);
            Vector3 corner = turn * new Vector3(Size.x * scale.x / 2, Size.y * scale.y / 2);
            Vector3 other = turn * new Vector3(Size.x * scale.x / 2, -Size.y * scale.y / 2);
            Vector2 half = new(Math.Max(Math.Abs(corner.x), Math.Abs(other.x)), Math.Max(Math.Abs(corner.y), Math.Abs(other.y)));
            return ((Vector2)centre - half, (Vector2)centre + half);
        }

        internal bool Holds(Vector2 point)
        {
            var (min, max) = Box();
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        public Vector2 ClosestPoint(Vector2 position)
        {
            var (min, max) = Box();
            return new Vector2(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new(1, 1);

        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform => collider is null ? null : collider.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider is not null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction, the first active collider holding origin. Otherwise the nearest
        /// active collider whose box the ray enters ahead of origin; colliders holding origin are
        /// skipped.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var colliders = World.Colliders();
            if (direction == Vector2.zero)
                return new RaycastHit2D { collider = colliders.FirstOrDefault(c => c.Holds(origin)) };

            Collider2D nearest = null;
            float nearestDistance = float.PositiveInfinity;
            foreach (Collider2D c in colliders)
            {
                if (c.Holds(origin)) continue;
                var (min, max) = c.Box();
                float enter = 0, exit = float.PositiveInfinity;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit)
                    || !Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)) continue;
                if (enter < nearestDistance)
                {
                    nearest = c;
                    nearestDistance = enter;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }

        // Narrows [enter, exit] to where the ray is between min and max on one axis.
        private static bool Slab(float start, float step, float min, float max, ref float enter, ref float exit)
        {
            if (step == 0) return start >= min && start <= max;
            float t0 = (min - start) / step, t1 = (max - start) / step;
            enter = Math.Max(enter, Math.Min(t0, t1));
            exit = Math.Min(exit, Math.Max(t0, t1));
            return enter <= exit;
        }
    }
}
