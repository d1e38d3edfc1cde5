// Stand-in for the Unity engine (UnityEngine): an orthographic camera looking along +z from its transform's position (rotation ignored).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        // Screen size in pixels (a portrait phone).
        [SerializeField] private int m_PixelWidth = 1080;
        [SerializeField] private int m_PixelHeight = 1920;

        // The first active, enabled camera on an object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        // Half the view's height in world units.
        public float orthographicSize
        {
            set => m_OrthographicSize = value;
        }

        public float aspect => m_PixelHeight > 0 ? (float)m_PixelWidth / m_PixelHeight : 1f;

        private float ViewHeight => 2f * m_OrthographicSize;
        private float ViewWidth => ViewHeight * aspect;

        // Viewport: (0,0) bottom left to (1,1) top right; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / ViewWidth + 0.5f, (position.y - eye.y) / ViewHeight + 0.5f, position.z - eye.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - 0.5f) * ViewWidth, eye.y + (position.y - 0.5f) * ViewHeight, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / m_PixelWidth, position.y / m_PixelHeight, position.z);

        public Vector3 ViewportToScreenPoint(Vector3 position) =>
            new Vector3(position.x * m_PixelWidth, position.y * m_PixelHeight, position.z);
    }
}
