// Stand-in for Unity's Gizmos: editor-only drawing, so nothing is drawn here (engine not available here).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
