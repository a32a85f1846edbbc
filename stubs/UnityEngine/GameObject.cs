// Stand-in for Unity's GameObject (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, keep;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, t => t == typeof(RectTransform)))
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            objName = name;
            Attach(tr = rect ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.ReconcileTree(this);
        }

        internal void Attach(Component c) { c.go = this; comps.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.BecomeRect();
                return tr;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Engine.suspend == 0) Engine.Reconcile(this);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, l, includeInactive); return l.ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        static void Collect<T>(GameObject g, List<T> l, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy) return;
            foreach (var c in g.comps) if (c is T t) l.Add(t);
            foreach (var ch in g.tr.children) Collect(ch.gameObject, l, inactive);
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is compared literally against object names here, unlike Unity,
            // where a slash makes GameObject.Find follow a path through the hierarchy.
            foreach (var g in Engine.objects) if (!g.destroyed && g.objName == name && g.activeInHierarchy) return g;
            return null;
        }
    }
}
