// Stand-in for the Unity engine: an orthographic camera over a 1920 x 1080 screen. It draws
// nothing; it maps screen pixels to the world around its position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Aspect = 16f / 9f;

        /// <summary>The first enabled Camera on an active scene object tagged "MainCamera"; null if none.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.SceneObjects)
                {
                    if (go == null || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (Camera cam in go.GetComponents<Camera>())
                    {
                        if (cam != null && cam.enabled) return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        /// <summary>Width over height of the view.</summary>
        public float aspect
        {
            get => m_Aspect;
            set => m_Aspect = value;
        }

        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        /// <summary>
        /// The world point under a screen point: pixel (0, 0) is the bottom left corner of the view,
        /// (pixelWidth, pixelHeight) the top right; the view is centred on the camera. z is the
        /// camera's z plus the given z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camPos = transform.position;
            float halfHeight = m_OrthographicSize;
            float halfWidth = m_OrthographicSize * m_Aspect;
            float wx = camPos.x + (position.x / pixelWidth * 2f - 1f) * halfWidth;
            float wy = camPos.y + (position.y / pixelHeight * 2f - 1f) * halfHeight;
            return new Vector3(wx, wy, camPos.z + position.z);
        }

        /// <summary>The screen point over a world point: the inverse of ScreenToWorldPoint.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camPos = transform.position;
            float sx = ((position.x - camPos.x) / (m_OrthographicSize * m_Aspect) + 1f) / 2f * pixelWidth;
            float sy = ((position.y - camPos.y) / m_OrthographicSize + 1f) / 2f * pixelHeight;
            return new Vector3(sx, sy, position.z - camPos.z);
        }
    }
}
