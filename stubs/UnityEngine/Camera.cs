// Stand-in for Unity's Camera: an orthographic view over the host's screen size, looking down +z (engine not available here).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // Unity's main camera is the first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                        foreach (var c in g.comps)
                            if (c is Camera cam && cam.enabledFlag) return cam;
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            // Only the camera's position is used. Unity also applies the camera's rotation, so
            // these results agree with Unity only for an unrotated camera.
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
    }
}
