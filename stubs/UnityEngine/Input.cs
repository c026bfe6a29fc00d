// Stand-in for the Unity engine: the pointer, which the host sets (Engine.SetPointer), and an
// orthographic camera on a 1080 x 1920 pixel screen.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static bool held;
        internal static Vector2 at;

        public static int touchCount => held ? 1 : 0;

        public static Touch GetTouch (int index) => new Touch { position = at };

        public static bool GetMouseButton (int button) => held && button == 0;

        public static Vector3 mousePosition => at;
    }

    public class Camera : Behaviour
    {
        static Camera first;

        // Units from the camera's centre to the top of the screen.
        public float orthographicSize = 10f;

        public static Camera main => first != null ? first : first = Engine.Find<Camera> ();

        public Vector3 ScreenToWorldPoint (Vector3 position)
        {
            float unit = orthographicSize * 2f / Engine.ScreenHeight;
            var centre = transform.position;
            return new Vector3 (centre.x + (position.x - Engine.ScreenWidth / 2f) * unit, centre.y + (position.y - Engine.ScreenHeight / 2f) * unit, centre.z + position.z);
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint (RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 centre = rect.position, size = Vector3.Scale (rect.lossyScale, rect.sizeDelta);
            return Mathf.Abs (screenPoint.x - centre.x) * 2f <= Mathf.Abs (size.x) && Mathf.Abs (screenPoint.y - centre.y) * 2f <= Mathf.Abs (size.y);
        }
    }
}
