/*
 * Part of the plain stand-in of the Unity engine: Camera, its settings as plain state. Nothing is
 * rendered: ScreenToWorldPoint and WorldToScreenPoint are the identity
 * (z kept), and the pixel size is the screen's.
 */
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // The first enabled camera (of an active object) tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Live)
                {
                    if (!(o is Camera c) || !c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    first = first ?? c;
                }

                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }
}
