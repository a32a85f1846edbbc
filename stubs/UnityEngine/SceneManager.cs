// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders the host registers (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static Scene active = new Scene { buildIndex = -1 };
        static int pending = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterScene(int buildIndex, Action build) { builders[buildIndex] = build; }

        // Inside a frame the load happens at its end, as in Unity; from the host it happens at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!builders.ContainsKey(sceneBuildIndex)) { Engine.Report(new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded")); return; }
            if (Engine.inFrame) pending = sceneBuildIndex;
            else Load(sceneBuildIndex);
        }

        internal static void LoadPending()
        {
            int index = pending;
            pending = -1;
            if (index >= 0) Load(index);
        }

        static void Load(int index)
        {
            foreach (var g in Engine.objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keep) Engine.DestroyNow(g);
            active = new Scene { buildIndex = index };
            Engine.suspend++;
            try { builders[index](); }
            finally { Engine.suspend--; }
            foreach (var g in Engine.objects.ToArray()) Engine.Reconcile(g);
            try { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
            catch (Exception e) { Engine.Report(e); }
            // What the new scene destroyed while waking (a duplicate singleton) goes before any Start, as in Unity.
            Engine.FlushDestroys();
        }

        // Drops handlers that belong to objects Engine.Clear destroyed; static handlers stay.
        internal static void Reset()
        {
            pending = -1;
            active = new Scene { buildIndex = -1 };
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> d in sceneLoaded.GetInvocationList())
                if (d.Target is Object) sceneLoaded -= d;
        }
    }
}
