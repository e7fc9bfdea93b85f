/*
 * Orbit camera around Target: the left mouse button or one finger rotates, the right button or two
 * fingers pan through a local offset, and the scroll wheel or a pinch zooms. Start seeds distance,
 * rotation and yaw/pitch from the current transform. Each Update runs pan, rotate and zoom in that
 * order when ApplyCameraBehavior is set, then, whenever a Target exists, places the camera
 * currentDistance behind the target along its rotation plus the offset, easing toward that point
 * with Lerp.
 */
using UnityEngine;

namespace CYTATOR.Syverio.camera
{
    [DisallowMultipleComponent]
    public class MouseOrbitZoom : AbstractCameraBehavior
    {
        /// <summary>
        /// Bounds in world units for the clamped zoom distance.
        /// </summary>
        public float MaxDistance = 20;
        public float MinDistance = 1;
        [Range(0, 3)] public float OrbitalSpeed = 1;
        [Range(0, 3)] public float PanSpeed = 1;
        [Range(0, 3)] public float ScrollSpeed = 1;
        /// <summary>
        /// Scales every Lerp step: at 60 fps, 20 × 0.0167 moves about a third of the way per frame.
        /// </summary>
        public float LerpVelocity = 20;

        [Header("Let this field empty if you are using MainCameraController")] 
        public Transform Target;
        /// <summary>
        /// Pan in units along the camera's right (x) and up (y) axes.
        /// </summary>
        public Vector2 offset = Vector2.zero;

        private float xDeg = 0.0f;
        private float yDeg = 0.0f;
        /// <summary>
        /// currentDistance eases toward desiredDistance, which input changes directly.
        /// </summary>
        private float currentDistance;
        private float desiredDistance;
        private Quaternion desiredRotation;
        private Quaternion rotation;
        private Vector3 position;

        /// <summary>
        /// Pitch limits in degrees, stopping the camera from going far below or over the target.
        /// </summary>
        private const int yMinLimit = -10;
        private const int yMaxLimit = 80;

        public override CameraBehavior Type => CameraBehavior.MouseOrbitalZoom;

        private void Start()
        {
            // Without a target the initial distance is measured to the world origin.
            var target = Target ? Target.position : Vector3.zero;
            currentDistance = Vector3.Distance(transform.position, target);
            desiredDistance = currentDistance;
            position = transform.position;
            rotation = transform.rotation;
            desiredRotation = transform.rotation;
            // Yaw and pitch are read from Euler angles, with pitch mapped to the signed range -180–180 degrees.
            xDeg = transform.eulerAngles.y;
            yDeg = Mathf.DeltaAngle(0f, transform.eulerAngles.x);
        }

        protected virtual void Update()
        {
            if (ApplyCameraBehavior)
            {
                PlanarCameraMove();
                OrbitalCameraMove();
                StraightCameraZoom();
            }

            // Following runs even when input is off, so the camera still tracks a moving target.
            if (Target)
            {
                // Target (0,1,0) with identity rotation and distance 5 gives (0,1,-5).
                position = Target.position - rotation * Vector3.forward * currentDistance;
                position += offset.y * transform.up 
                         + offset.x * transform.right;
                transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * LerpVelocity);
            }
        }

        /// <summary>
        /// Performs a planar (panning) camera movement based on input.
        /// </summary>
        private void PlanarCameraMove()
        {
            // Multi-touch camera Pan
            if (Input.touchCount == 2)
            {
                // The mean of both fingers' deltas moves the pan, so one finger held still halves
                // the effect.
                Vector2 deltaPositions = (Input.GetTouch(0).deltaPosition + Input.GetTouch(1).deltaPosition) / 2f;

                offset.x -= deltaPositions.x * PanSpeed * Time.deltaTime;
                float verticalDisplacement = deltaPositions.y * PanSpeed * Time.deltaTime;
                if (verticalDisplacement < 0 || transform.position.y + verticalDisplacement > 0)
                {
                    offset.y -= verticalDisplacement;
                }
            }
            // Mouse camera Pan
            if (Input.GetMouseButton(1))
            {
                offset.x -= Input.GetAxis("Mouse X") * PanSpeed * Time.deltaTime;
                float verticalDisplacement = Input.GetAxis("Mouse Y") * PanSpeed * Time.deltaTime;
                if (verticalDisplacement < 0 || transform.position.y + verticalDisplacement > 0)
                {
                    offset.y -= verticalDisplacement;
                }
            }
        }

        /// <summary>
        /// Performs an orbital (rotation around a point) camera movement.
        /// </summary>
        private void OrbitalCameraMove()
        {
            // Touch unique camera Rotate
            if (Input.touchCount == 1)
            {
                // The factor of 100 turns small input deltas into degrees per second.
                xDeg += Input.GetTouch(0).deltaPosition.x * OrbitalSpeed * 100f * Time.deltaTime;
                yDeg -= Input.GetTouch(0).deltaPosition.y * OrbitalSpeed * 100f * Time.deltaTime;
            }
            // Mouse camera Rotate
            if (Input.GetMouseButton(0))
            {
                xDeg += Input.GetAxis("Mouse X") * OrbitalSpeed * 100f * Time.deltaTime;
                yDeg -= Input.GetAxis("Mouse Y") * OrbitalSpeed * 100f * Time.deltaTime;
            }
            // Clamped after both inputs, so pitch always stays within -10 to 80 degrees.
            yDeg = Mathf.Clamp(yDeg, yMinLimit, yMaxLimit);
            desiredRotation = Quaternion.Euler(yDeg, xDeg, 0f);
            // Lerp runs from the actual transform rotation, so any outside rotation change is also
            // eased toward the desired one.
            rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * LerpVelocity);
            transform.rotation = rotation;
        }

        /// <summary>
        /// Performs a straight camera zoom, forwards or backwards.
        /// </summary>
        private void StraightCameraZoom()
        {
            // Multi-touch camera Zoom
            if (Input.touchCount == 2)
            {
                Touch firstTouch = Input.GetTouch(0);
                Touch secondTouch = Input.GetTouch(1);
                Vector2 firstTouchPrevPos = firstTouch.position - firstTouch.deltaPosition;
                Vector2 secondTouchPrevPos = secondTouch.position - secondTouch.deltaPosition;
                // Fingers spreading apart make the change positive, which lowers desiredDistance
                // and zooms in.
                desiredDistance -= ((firstTouch.position - secondTouch.position).magnitude - (firstTouchPrevPos - secondTouchPrevPos).magnitude) * Time.deltaTime;
            }
            // Scroll wheel camera Zoom
            desiredDistance -= (Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * ScrollSpeed * 100f * Mathf.Abs(desiredDistance));
            desiredDistance = Mathf.Clamp(desiredDistance, MinDistance, MaxDistance);
            // Eased after the clamp, so currentDistance never aims outside MinDistance to
            // MaxDistance.
            currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * LerpVelocity);
        }
    }
}
