// Stand-in for the engine's RectTransformUtility (UnityEngine, UI module): screen points projected on a RectTransform's plane with plain maths.
namespace UnityEngine
{
    /// <summary>
    /// Conversions between screen points and RectTransform space. A null camera means a
    /// screen-space overlay canvas, where world units are screen pixels.
    /// </summary>
    public static class RectTransformUtility
    {
        /// <summary>
        /// Projects a screen point on the plane of the rectangle; false when the ray through the
        /// point does not hit that plane.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 origin;
            Vector3 direction;
            if (cam != null)
            {
                // Perspective camera covering the whole screen: the ray leaves the camera
                // position through the screen point on the view frustum.
                float halfHeight = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
                float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
                float x = Screen.width > 0 ? screenPoint.x / Screen.width * 2f - 1f : 0f;
                float y = Screen.height > 0 ? screenPoint.y / Screen.height * 2f - 1f : 0f;
                Transform cameraTransform = cam.transform;
                origin = cameraTransform.position;
                direction = (cameraTransform.rotation * new Vector3(x * halfHeight * aspect, y * halfHeight, 1f)).normalized;
            }
            else
            {
                // Overlay: a ray going into the screen from in front of the canvas.
                origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
                direction = Vector3.forward;
            }

            Vector3 normal = rect.rotation * Vector3.back;
            float denominator = Vector3.Dot(direction, normal);
            if (Mathf.Approximately(denominator, 0f))
            {
                return false;
            }
            float enter = Vector3.Dot(rect.position - origin, normal) / denominator;
            if (enter <= 0f)
            {
                return false;
            }
            worldPoint = origin + direction * enter;
            return true;
        }

        /// <summary>Projects a screen point on the rectangle's plane, in the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 worldPoint))
            {
                localPoint = rect.InverseTransformPoint(worldPoint);
                return true;
            }
            return false;
        }

        /// <summary>True when the screen point falls inside the rectangle.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null)
            {
                return false;
            }
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 localPoint)
                && rect.rect.Contains(localPoint);
        }
    }
}
