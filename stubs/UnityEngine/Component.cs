// Stands in for the Unity engine (components, behaviours and transforms); it is not Unity. Script
// messages such as Awake and Update are found by name, whatever their access, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c is not null) return (T)(object)c;
            }
            return default;
        }

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)InChildren(gameObject, typeof(T), includeInactive);

        private static Component InChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            Component c = go.GetComponent(type);
            for (int i = 0; c is null && i < go.transform.childCount; i++)
            {
                c = InChildren(go.transform.GetChild(i).gameObject, type, includeInactive);
            }
            return c;
        }

        internal bool isEnabled => !(this is Behaviour b) || b.enabled;

        internal void Activate(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (isEnabled) Send(active ? "OnEnable" : "OnDisable");
        }

        // An exception thrown by a script is written to the console and the caller goes on, as in Unity.
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In this stub enabled is a plain field, and changing it sends nothing. In Unity, enabled
        /// is a property, and changing it calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs at once up to the first yield; the rest runs in the frames that follow.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// The parent cannot be assigned here, only changed through SetParent. In Unity,
        /// Transform.parent also has a public setter.
        /// </summary>
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// This stub has no positions, so worldPositionStays is ignored.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Link(parent);
            gameObject.Refresh();
        }

        internal void Link(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
