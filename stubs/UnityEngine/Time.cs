// Stand-in for Unity's Time: simulated clocks the player loop advances (engine not available here).
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow, fixedNow;
        internal static bool inFixed;

        public static float time => (float)(inFixed ? fixedNow : now);
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => (float)unscaledNow;
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
