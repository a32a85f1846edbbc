// Stand-in for Unity's Canvas, CanvasGroup, RenderMode and RectTransformUtility (engine not available here).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        // With no camera (an overlay canvas) screen pixels are the canvas' world units.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Vector3 origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
                Vector3 dir = cam.transform.forward;
                Vector3 normal = rect.forward;
                float facing = Vector3.Dot(dir, normal);
                if (Mathf.Abs(facing) < 1e-6f)
                    return false;
                world = origin + dir * (Vector3.Dot(rect.position - origin, normal) / facing);
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
