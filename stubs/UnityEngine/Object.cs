// Stands in for the Unity engine (UnityEngine.Object and GameObject); it is not Unity. It holds only
// what the game's scripts and the example host call, and behaves as Unity does where they depend on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return !Alive(b);
            if (b is null) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        private static bool Alive(Object o) => o is not null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from) CopySerializedFields(from, (Component)pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            return copy;
        }

        // Serialized fields (public or [SerializeField]) are copied; references into the copied
        // hierarchy point at the copy, and lists and arrays are copied rather than shared.
        private static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    // Unlike Unity, this stub does not copy nested serializable class instances by
                    // value: a plain class object held directly or in a list or array is shared
                    // with the original. Objects inside a copied array or list are also not
                    // pointed at the copy.
                    if (value is Object o && map.TryGetValue(o, out Object inCopy)) value = inCopy;
                    else if (value is Array array) value = array.Clone();
                    else if (value is IList) value = Activator.CreateInstance(value.GetType(), value);
                    f.SetValue(to, value);
                }
            }
        }

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            // Only GameObjects can be queued here. Unity's Destroy also takes a component or an
            // asset, and an optional delay.
            if (obj is not null) Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.keptOnLoad = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            foreach (var go in GameObject.all)
            {
                if (go.activeInHierarchy && go.GetComponent(typeof(T)) is T found) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        private bool live; // activeInHierarchy as its components were last told

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components) : this(name)
        {
            Type transformType = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Attach(transformType);
            foreach (var type in components.Where(c => c != transformType)) AddComponent(type);
            Refresh();
        }

        private GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null) AddComponent(required.type);
            }
            Component c = Attach(type);
            if (live) c.Activate(true);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// Find matches only active objects, as Unity's GameObject.Find does.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        private Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Tells the components of this object and its children when they become active or inactive
        // in the hierarchy: Awake the first time, then OnEnable or OnDisable.
        internal void Refresh()
        {
            bool now = !destroyed && activeInHierarchy;
            if (now != live)
            {
                live = now;
                foreach (var c in components.ToArray()) c.Activate(now);
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.Refresh();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            foreach (var c in components)
            {
                Component inCopy = copy.Attach(c.GetType());
                if (c == transform) copy.transform = (Transform)inCopy;
                map[c] = inCopy;
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CopyTree(map).transform.Link(copy.transform);
            }
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (live)
            {
                foreach (var c in components.ToArray()) c.Activate(false);
            }
            foreach (var c in components.ToArray())
            {
                if (c.awoken) c.Send("OnDestroy");
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            live = false;
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            transform.Link(null);
            all.Remove(this);
        }
    }
}
