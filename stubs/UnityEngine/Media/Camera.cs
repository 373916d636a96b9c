// Stand-in for Unity's Camera (Unity engine, not here): plain state; screen and world points map one to one.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Aspect = -1f;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera tagged MainCamera; failing that, the first enabled camera (Unity would give null).
        public static Camera main
        {
            get
            {
                var all = allCameras;
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public static Camera[] allCameras =>
            Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                float h = Screen.height * m_Rect.height;
                return h > 0f ? Screen.width * m_Rect.width / h : 1f;
            }
            set => m_Aspect = value;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
    }
}
