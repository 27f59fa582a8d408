// Stand-in for Unity's object model (not Unity's code): objects, components and behaviours, with
// only the members that src/ and the Player call. The frame loop that drives them is PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        // Set at the end of the frame in which Destroy was given; from then on the object equals null.
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj) => World.Destroy(obj);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)(Object)World.Instantiate((GameObject)(Object)original, parent);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            World.objects.Add(this);
            World.Attach(this, new Transform());
        }

        public Transform transform { get; internal set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (activeInHierarchy) World.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)World.Attach(this, Activator.CreateInstance<T>());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        /// <summary>The first active object of that name, in creation order.</summary>
        public static GameObject Find(string name)
            => World.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal long order;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => InChildren<T>(owner).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => InChildren<T>(owner).ToArray();

        /// <summary>Itself first, then its ancestors.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found is not null) return found;
            }
            return default;
        }

        // The object itself first, then its active children, depth first.
        private static IEnumerable<T> InChildren<T>(GameObject go)
        {
            foreach (T c in go.components.OfType<T>()) yield return c;
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active)
                    foreach (T c in InChildren<T>(child.gameObject)) yield return c;
        }

        internal Component ShallowCopy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float waited;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
