// Stand-in for Unity's UnityEngine.Object: naming, destroyed-equals-null, Instantiate, Destroy (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.objName : objName; }
            set { if (this is Component c) c.gameObject.objName = value; else objName = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root hierarchy to be kept here, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns when given a child.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        // Components of type T on active objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var l = new List<T>();
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy) foreach (var c in g.comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        // Clones the hierarchy with wake-up held back, copies serialized fields with references remapped into the clone, then wakes it.
        static Object Clone(Object original, Transform parent, bool stays, Vector3? pos, Quaternion rot)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An object outside the scene is only memberwise copied here, so every field is
            // copied, including those Unity does not serialize, and reference fields such as lists
            // stay shared with the original; Unity builds the clone from serialized data instead.
            if (src == null) { var copy = (Object)original.MemberwiseClone(); copy.objName += "(Clone)"; return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            GameObject root;
            Engine.suspend++;
            try
            {
                root = CopyTree(src, map, made);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
                root.objName = src.objName + "(Clone)";
                Transform t = root.transform, st = src.transform;
                if (parent != null) t.SetParent(parent, false);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot; }
                else if (parent == null || stays) { t.position = st.position; t.rotation = st.rotation; }
            }
            finally { Engine.suspend--; }
            if (Engine.suspend == 0)
                foreach (var g in made) Engine.Reconcile(g);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            var go = new GameObject(src.objName, src.transform is RectTransform);
            go.selfActive = src.selfActive;
            go.tag = src.tag;
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            made.Add(go);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map, made).transform.AttachTo(go.transform);
            return go;
        }

        static readonly Type[] ownBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object), typeof(ValueType) };

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && Array.IndexOf(ownBases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t == typeof(object)) return false;
            return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList l)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in l) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            object n = t.IsValueType ? v : Activator.CreateInstance(t, true);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
