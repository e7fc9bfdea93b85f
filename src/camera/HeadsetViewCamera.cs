/*
 * Camera mode that follows a headset transform. On enable it saves the camera's pose as a
 * Displacement and removes the HideInVR layer from the camera's culling mask. Each frame it moves
 * the camera onto Target when one is set, and on disable it restores the saved pose and the layer.
 */
using CYTATOR.Syverio.Devices;
using UnityEngine;

namespace CYTATOR.Syverio.camera
{
    /// <summary>
    /// Implements the target behavior of the camera.
    /// </summary>
    public class HeadsetViewCamera : AbstractCameraBehavior
    {
        public Transform Target;

        /// <summary>
        /// Pose saved in OnEnable and restored in OnDisable.
        /// </summary>
        private Displacement starting = Displacement.Identity;

        public override CameraBehavior Type => CameraBehavior.HeadsetView;

        private string HeadsetLayer => "HideInVR";

        private void OnEnable()
        {
            starting = new Displacement(transform);
            MainCameraController.HideLayer(HeadsetLayer, Camera);
        }
        private void Update()
        {
            if (Target)
            {
                // With no Target the camera simply stays where it is.
                Displacement.MoveFromWorld(transform, Target);
            }
        }
        private void OnDisable()
        {
            Displacement.MoveFromWorld(transform, starting);
            MainCameraController.ShowLayer(HeadsetLayer, Camera);
        }
    }
}
