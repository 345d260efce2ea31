/*
 * Part of the plain stand-in of the Unity engine: Camera, its settings as plain state. Nothing is
 * rendered. The camera is orthographic and looks along +z: ScreenToWorldPoint and WorldToScreenPoint
 * convert between screen pixels and world units around the camera's position (the view is
 * 2 * orthographicSize high, its width follows the screen's aspect; a screen point's z is its depth
 * in front of the camera), and the pixel size is the screen's.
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

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = 2f * orthographicSize / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel,
                (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var pixelsPerUnit = pixelHeight / (2f * orthographicSize);
            var offset = position - transform.position;
            return new Vector3(offset.x * pixelsPerUnit + pixelWidth / 2f, offset.y * pixelsPerUnit + pixelHeight / 2f, offset.z);
        }
    }
}
