// Stand-in for Unity's vector, rotation and maths types (not Unity's code), with the members that
// src/ and the Player call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static bool operator ==(Vector2 a, Vector2 b) => Vector3.Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);

        public override bool Equals(object other) => other is Vector2 v && x == v.x && y == v.y;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 left => new(-1, 0, 0);
        public static Vector3 right => new(1, 0, 0);

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a - b).x * (a - b).x + (a - b).y * (a - b).y + (a - b).z * (a - b).z);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Divide(Vector3 a, Vector3 b) => new(a.x / b.x, a.y / b.y, a.z / b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

        public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public struct Vector3Int : IEquatable<Vector3Int>
    {
        public int x, y, z;

        public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3Int zero => new(0, 0, 0);

        public static Vector3Int FloorToInt(Vector3 v) => new((int)Math.Floor(v.x), (int)Math.Floor(v.y), (int)Math.Floor(v.z));
        public static Vector3Int RoundToInt(Vector3 v) => new((int)Math.Round(v.x), (int)Math.Round(v.y), (int)Math.Round(v.z));

        public static implicit operator Vector3(Vector3Int v) => new(v.x, v.y, v.z);

        public bool Equals(Vector3Int v) => x == v.x && y == v.y && z == v.z;
        public override bool Equals(object other) => other is Vector3Int v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    /// <summary>
    /// Keeps the Euler angles it was made from, each normalised to [0, 360), so quarter turns read
    /// back exactly. Combining two rotations adds their angles, which is right for turns about one
    /// axis, the only ones the game makes.
    /// </summary>
    public struct Quaternion
    {
        private readonly Vector3 angles;

        private Quaternion(Vector3 angles) => this.angles = new Vector3(Normal(angles.x), Normal(angles.y), Normal(angles.z));

        public static Quaternion identity => new(Vector3.zero);

        public Vector3 eulerAngles => angles;

        public static Quaternion Euler(float x, float y, float z) => new(new Vector3(x, y, z));

        /// <summary>
        /// Negating all three angles undoes a turn about one axis only. Unlike Unity's
        /// Quaternion.Inverse, it is not the true inverse when several axes are turned.
        /// </summary>
        internal Quaternion Inverse() => new(-angles);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.angles + b.angles);

        /// <summary>Turns about z, then x, then y, as Unity applies Euler angles.</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            (double s, double c) = SinCos(q.angles.z);
            double x = c * v.x - s * v.y, y = s * v.x + c * v.y, z = v.z;
            (s, c) = SinCos(q.angles.x);
            (y, z) = (c * y - s * z, s * y + c * z);
            (s, c) = SinCos(q.angles.y);
            (x, z) = (c * x + s * z, -s * x + c * z);
            return new Vector3((float)x, (float)y, (float)z);
        }

        private static float Normal(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle + 0f;
        }

        // Quarter turns give exact sines, so a turned position lands on the grid.
        private static (double, double) SinCos(float degrees) => degrees switch
        {
            0f => (0, 1),
            90f => (1, 0),
            180f => (0, -1),
            270f => (-1, 0),
            _ => (Math.Sin(degrees * Math.PI / 180), Math.Cos(degrees * Math.PI / 180)),
        };
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new();

        /// <summary>
        /// NextDouble is always below 1, so max itself is never returned, whereas Unity's float
        /// Random.Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
