// Stand-in for the engine's Camera component and CameraClearFlags enum (UnityEngine): settings holder with the engine's projection maths; rendering is inert.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How a camera clears the background before drawing.</summary>
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    /// <summary>
    /// A view into the scene. Rendering does nothing here; the projection between world, viewport
    /// and screen space follows the engine's maths from the transform, the field of view (or the
    /// orthographic size) and the pixel rectangle.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private const string MAIN_CAMERA_TAG = "MainCamera";

        // Every camera ever created, in creation order; destroyed ones are pruned on read.
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        private float m_FieldOfView = 60f;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private float m_Aspect;
        private bool m_AspectSet;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private RenderTexture m_TargetTexture;
        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        private Color m_BackgroundColor = new Color(0.192156866f, 0.3019608f, 0.474509805f, 0f);
        private int m_CullingMask = -1;
        private float m_Depth;

        public Camera()
        {
            s_Cameras.Add(this);
        }

        /// <summary>The first enabled camera tagged "MainCamera", or null when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in EnabledCameras())
                {
                    if (camera.CompareTag(MAIN_CAMERA_TAG))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Every enabled camera on an active object, ordered by depth.</summary>
        public static Camera[] allCameras => EnabledCameras().ToArray();

        /// <summary>Vertical field of view in degrees (perspective cameras).</summary>
        public float fieldOfView
        {
            get => m_FieldOfView;
            set => m_FieldOfView = value;
        }

        public float nearClipPlane
        {
            get => m_NearClipPlane;
            set => m_NearClipPlane = value;
        }

        public float farClipPlane
        {
            get => m_FarClipPlane;
            set => m_FarClipPlane = value;
        }

        public bool orthographic
        {
            get => m_Orthographic;
            set => m_Orthographic = value;
        }

        /// <summary>Half the vertical size of the view volume (orthographic cameras).</summary>
        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        /// <summary>Width divided by height; follows the pixel rectangle until set explicitly.</summary>
        public float aspect
        {
            get
            {
                if (m_AspectSet)
                {
                    return m_Aspect;
                }
                Rect pixels = pixelRect;
                return pixels.height > 0f ? pixels.width / pixels.height : 1f;
            }
            set
            {
                m_Aspect = value;
                m_AspectSet = true;
            }
        }

        /// <summary>Normalized viewport rectangle on the target.</summary>
        public Rect rect
        {
            get => m_Rect;
            set => m_Rect = value;
        }

        /// <summary>The viewport rectangle in pixels of the target texture, or of the screen.</summary>
        public Rect pixelRect
        {
            get
            {
                float width = m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
                float height = m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
                float xMin = Mathf.Clamp01(m_Rect.xMin) * width;
                float yMin = Mathf.Clamp01(m_Rect.yMin) * height;
                float xMax = Mathf.Clamp01(m_Rect.xMax) * width;
                float yMax = Mathf.Clamp01(m_Rect.yMax) * height;
                return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
            }
        }

        public int pixelWidth => (int)pixelRect.width;

        public int pixelHeight => (int)pixelRect.height;

        /// <summary>Render target; null renders to the screen.</summary>
        public RenderTexture targetTexture
        {
            get => m_TargetTexture;
            set => m_TargetTexture = value;
        }

        public CameraClearFlags clearFlags
        {
            get => m_ClearFlags;
            set => m_ClearFlags = value;
        }

        public Color backgroundColor
        {
            get => m_BackgroundColor;
            set => m_BackgroundColor = value;
        }

        /// <summary>Bit mask of the layers this camera draws.</summary>
        public int cullingMask
        {
            get => m_CullingMask;
            set => m_CullingMask = value;
        }

        /// <summary>Drawing order among cameras; lower draws first.</summary>
        public float depth
        {
            get => m_Depth;
            set => m_Depth = value;
        }

        /// <summary>Returns the aspect to following the pixel rectangle.</summary>
        public void ResetAspect()
        {
            m_AspectSet = false;
        }

        /// <summary>Renders the camera now (inert).</summary>
        public void Render()
        {
        }

        /// <summary>
        /// Copies every camera setting (target texture included), the world pose and the layer of
        /// another camera.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            m_FieldOfView = other.m_FieldOfView;
            m_NearClipPlane = other.m_NearClipPlane;
            m_FarClipPlane = other.m_FarClipPlane;
            m_Orthographic = other.m_Orthographic;
            m_OrthographicSize = other.m_OrthographicSize;
            m_Aspect = other.m_Aspect;
            m_AspectSet = other.m_AspectSet;
            m_Rect = other.m_Rect;
            m_TargetTexture = other.m_TargetTexture;
            m_ClearFlags = other.m_ClearFlags;
            m_BackgroundColor = other.m_BackgroundColor;
            m_CullingMask = other.m_CullingMask;
            m_Depth = other.m_Depth;

            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        /// <summary>World point to viewport space ((0,0) bottom left, (1,1) top right; z is the depth in world units).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float halfWidth = halfHeight * aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
        }

        /// <summary>World point to screen pixels (z is the depth in world units).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            Rect pixels = pixelRect;
            return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
        }

        /// <summary>Viewport point (z = depth in world units from the camera) to world space.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>Screen point (z = depth in world units from the camera) to world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pixels = pixelRect;
            float x = pixels.width != 0f ? (position.x - pixels.x) / pixels.width : 0f;
            float y = pixels.height != 0f ? (position.y - pixels.y) / pixels.height : 0f;
            return ViewportToWorldPoint(new Vector3(x, y, position.z));
        }

        // Half the height of the view volume at a given depth.
        private float HalfHeightAt(float depth)
        {
            if (m_Orthographic)
            {
                return m_OrthographicSize;
            }
            return depth * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        private static List<Camera> EnabledCameras()
        {
            s_Cameras.RemoveAll(camera => camera == null);
            List<Camera> enabled = s_Cameras.FindAll(camera => camera.isActiveAndEnabled);
            // A stable sort keeps creation order between cameras of equal depth.
            List<Camera> sorted = new List<Camera>(enabled.Count);
            foreach (Camera camera in enabled)
            {
                int index = sorted.Count;
                while (index > 0 && sorted[index - 1].m_Depth > camera.m_Depth)
                {
                    index--;
                }
                sorted.Insert(index, camera);
            }
            return sorted;
        }
    }
}
