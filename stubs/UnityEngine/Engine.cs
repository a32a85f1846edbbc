// Stand-in for Unity's player loop and message dispatch: the host drives frames through Engine (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public bool done; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static int suspend;
        internal static bool inFrame;
        static double accumulator;
        /// <summary>
        /// Each frame advances the clocks by exactly this much, whatever
        /// Application.targetFrameRate holds. In Unity the time a frame takes depends on the device
        /// and the load.
        /// </summary>
        const double FrameSeconds = 1.0 / 60;

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameSeconds - 1e-6);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledNow += FrameSeconds;
                Time.unscaledDeltaTime = (float)FrameSeconds;
                double scaled = FrameSeconds * Time.timeScale;
                RunStarts();
                accumulator += scaled;
                // Unity caps one frame's catch-up through Time.maximumDeltaTime. Here no such cap
                // applies, so this loop runs as many fixed steps as the accumulator holds.
                while (Time.timeScale > 0 && accumulator >= Time.fixedDeltaTime - 1e-9)
                {
                    accumulator -= Time.fixedDeltaTime;
                    Time.fixedNow += Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Time.inFixed = true;
                    foreach (var b in Live()) if (b.started && b.live) Send(b, "FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    ResumeCoroutines(true);
                    Time.inFixed = false;
                }
                Time.now += scaled;
                Time.deltaTime = (float)scaled;
                RunStarts();
                foreach (var b in Live()) if (b.started && b.live) Send(b, "Update");
                ResumeCoroutines(false);
                foreach (var i in invokes.ToArray())
                    if (!i.done && Time.now >= i.due - 1e-9) { i.done = true; CallByName(i.owner, i.method); }
                invokes.RemoveAll(i => i.done);
                foreach (var b in Live()) if (b.started && b.live) Send(b, "LateUpdate");
                FlushDestroys();
            }
            finally { Time.inFixed = false; inFrame = false; }
            SceneManager.LoadPending();
        }

        // Destroys every object at once (no messages), resets the clocks and the periphery's state; scene builders stay.
        public static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); errors.Clear();
            Physics2D.contacts.Clear();
            suspend = 0; accumulator = 0; inFrame = false;
            Time.now = Time.unscaledNow = Time.fixedNow = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0; Time.inFixed = false;
            SceneManager.Reset();
            PlayerPrefs.Reload();
            Input.ResetState();
            Application.ResetState();
            UnityPurchasing.ResetState();
        }

        // Sends OnApplicationQuit to every live behaviour, as Unity does when the player quits.
        public static void Quit()
        {
            // Only OnApplicationQuit is sent, and every object stays live afterwards. When Unity's
            // player quits, it goes on to send OnDisable and OnDestroy as the scene is torn down.
            foreach (var b in Live()) Send(b, "OnApplicationQuit");
        }

        static List<Behaviour> Live()
        {
            var l = new List<Behaviour>();
            foreach (var g in objects)
                foreach (var c in g.comps)
                    if (c is Behaviour b && b.live) l.Add(b);
            return l;
        }

        static void RunStarts()
        {
            foreach (var b in Live())
                if (!b.started && b.live) { b.started = true; Send(b, "Start"); }
        }

        // Brings one object's behaviours in line with its state: Awake at first activation, OnEnable/OnDisable on change.
        internal static void Reconcile(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.comps.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (!b.awoken && go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
                bool want = !b.destroyed && b.awoken && b.enabledFlag && go.activeInHierarchy;
                if (want && !b.live) { b.live = true; Send(b, "OnEnable"); }
                else if (!want && b.live) { b.live = false; Send(b, "OnDisable"); }
            }
            if (!go.activeInHierarchy) StopOwned(go);
        }

        internal static void ReconcileTree(GameObject go)
        {
            if (suspend > 0) return;
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (var g in all) Reconcile(g);
        }

        static void Gather(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var t in g.tr.children) Gather(t.gameObject, all);
        }

        static void StopOwned(GameObject go)
        {
            StopCoroutines(c => ReferenceEquals(c.owner.go, go));
            CancelInvokes(i => ReferenceEquals(i.owner.go, go));
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroys.Add((obj, Time.now + t));
        }

        internal static void FlushDestroys()
        {
            foreach (var p in pendingDestroys.ToArray())
                if (p.due <= Time.now + 1e-9) { pendingDestroys.Remove(p); DestroyNow(p.obj); }
        }

        /// <summary>
        /// A Transform passed here is kept without a word. Unity logs an error when asked to
        /// destroy a Transform, and also keeps it.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                var all = new List<GameObject>();
                Gather(g, all);
                foreach (var x in all)
                    foreach (var c in x.comps.ToArray())
                        if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
                foreach (var x in all)
                {
                    StopOwned(x);
                    foreach (var c in x.comps.ToArray())
                        if (c is Behaviour b && b.awoken) { b.awoken = false; Send(b, "OnDestroy"); }
                }
                g.tr.Detach();
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; }
                objects.RemoveAll(x => x.destroyed);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    if (b.live) { b.live = false; Send(b, "OnDisable"); }
                    StopCoroutines(k => k.owner == b);
                    CancelInvokes(i => i.owner == b);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        // Message lookup by name on the class and its bases, whatever the access; cached per type.
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters && (m == null || mi.GetParameters().Length > m.GetParameters().Length)) m = mi;
            return methods[(type, name)] = m;
        }

        internal static void Send(Behaviour b, string message, object arg = null)
        {
            var m = Find(b.GetType(), message);
            if (m == null) return;
            var ps = m.GetParameters();
            if (ps.Length == 1 && (arg == null || !ps[0].ParameterType.IsInstanceOfType(arg))) return;
            var r = Invoke(b, m, ps.Length == 1 ? new[] { arg } : null);
            if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
        }

        internal static object CallByName(Behaviour b, string name)
        {
            var m = Find(b.GetType(), name);
            if (m == null || m.GetParameters().Length > 0) { Report(new MissingMethodException(b.GetType().Name, name)); return null; }
            return Invoke(b, m, null);
        }

        static object Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        // As Unity does, an exception in a script is logged and the loop goes on; tests can read Engine.errors.
        public static void Report(Exception e)
        {
            errors.Add(e);
            Console.Out.WriteLine("Error: " + e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            var c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines) if (match(c)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void CancelInvokes(Predicate<Invocation> match)
        {
            foreach (var i in invokes) if (match(i)) i.done = true;
            invokes.RemoveAll(i => i.done);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; break; }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
                return;
            }
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                // Only WaitForFixedUpdate resumes within the frame it was yielded in.
                bool ready;
                if (c.wait is WaitForFixedUpdate) ready = fixedStep;
                else if (fixedStep || Time.frameCount <= c.frame) ready = false;
                else if (c.wait is WaitForSeconds) ready = Time.now >= c.until - 1e-9;
                else if (c.wait is Coroutine k) ready = k.done;
                else if (c.wait is WWW www) ready = www.isDone;
                else ready = true;
                if (ready) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
