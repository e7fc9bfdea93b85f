using UnityEngine;

namespace CYTATOR.Syverio.camera
{
    /// <summary>
    /// This abstract class defines a camera behavior.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public abstract class AbstractCameraBehavior : MonoBehaviour
    {
        /// <summary>
        /// Apply the camera behavior.
        /// </summary>
        public bool ApplyCameraBehavior = true;

        /// <summary>
        /// Returns the type of the camera behavior.
        /// </summary>
        public abstract CameraBehavior Type
        {
            get;
        }

        /// <summary>
        /// Returns the camera the camera behavior is attached to.
        /// </summary>
        protected Camera Camera
        {
            get
            {
                // GetComponent runs on every access. RequireComponent keeps a Camera on the same
                // object, so the result is not null.
                return GetComponent<Camera>();
            }
        }
    }
}
