// Stands in for the Unity engine: Camera, with perspective and orthographic projection; rendering itself is plain.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Skybox and SolidColor here; Unity also has Depth and Nothing.
    /// </summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2
    }

    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public RenderTexture targetTexture { get; set; }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        private float? _aspect;

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth).ToArray(); }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public int pixelWidth
        {
            get { return (int)pixelRect.width; }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        public float aspect
        {
            get { return _aspect ?? (pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f); }
            set { _aspect = value; }
        }

        /// <summary>Half the height of the view at the given distance in front of the camera.</summary>
        private float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = HalfHeight(local.z);
            var halfWidth = halfHeight * aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var halfHeight = HalfHeight(position.z);
            var halfWidth = halfHeight * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        /// <summary>
        /// Draws nothing here; in Unity this renders the camera's view at once, into its target
        /// texture if one is set.
        /// </summary>
        public void Render()
        {
        }
    }
}
