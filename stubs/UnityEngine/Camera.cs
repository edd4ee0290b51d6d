// Stand-in for Unity's engine (UnityEngine): the orthographic Camera and the Screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>
    /// Treated as orthographic and unrotated, looking along +z, whereas Unity's conversions also
    /// handle perspective and rotation.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main =>
            (Camera)EngineHost.components.Find(c => c is Camera cam && !c.destroyed && cam.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera");

        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * HalfWidth,
                c.y + (position.y / Screen.height * 2 - 1) * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2 * HalfWidth) + 0.5f,
                (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
        }
    }
}
