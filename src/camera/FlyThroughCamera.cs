/*
 * Free-flying camera: while the left mouse button is held, mouse motion turns yaw and pitch; arrow
 * keys move along the camera's own forward and right axes, and Page Up/Down along its up axis.
 * Start seeds the yaw and pitch accumulators from the current rotation, so the first drag carries
 * on from the existing view. Each Update applies rotation only when ApplyCameraBehavior is set,
 * but planar and height movement run every frame. All motion is multiplied by Time.deltaTime, so
 * speeds are per second.
 */
using UnityEngine;

namespace CYTATOR.Syverio.camera
{
    [DisallowMultipleComponent]
    public class FlyThroughCamera : AbstractCameraBehavior
    {
        /// <summary>
        /// Degrees per second for each unit of mouse axis input.
        /// </summary>
        public float cameraSensitivity = 90;
        public float climbSpeed = 4;
        public float normalMoveSpeed = 10;
        /// <summary>
        /// With Ctrl held, speed is 10 × 0.25 = 2.5 units per second at the defaults.
        /// </summary>
        public float slowMoveFactor = 0.25f;
        /// <summary>
        /// With Shift held, speed is 10 × 3 = 30 units per second at the defaults.
        /// </summary>
        public float fastMoveFactor = 3;

        private float rotationX = 0.0f;
        private float rotationY = 0.0f;

        public override CameraBehavior Type => CameraBehavior.FlyThrough;

        private void Start()
        {
            rotationX = transform.localRotation.eulerAngles.y;
            // DeltaAngle maps Euler x (0–360) to the signed range, and it is negated because pitch
            // is applied around Vector3.left: Euler x 350 gives -10, so rotationY starts at 10.
            rotationY = -Mathf.DeltaAngle(0f, transform.localRotation.eulerAngles.x);
        }

        private void Update()
        {
            if (ApplyCameraBehavior)
            {
                RotationUpdate();
            }
            PositionUpdate();
            HeightUpdate();
        }

        private void RotationUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
                rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
                // Clamping the accumulator, not just the result, keeps the pitch from flipping
                // past straight up or down.
                rotationY = Mathf.Clamp(rotationY, -90, 90);

                // Yaw around world up is set first and pitch around the local left axis is
                // multiplied after it, so the camera never rolls.
                transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
                transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
            }
        }

        private void PositionUpdate()
        {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
            {
                // Shift is checked before Ctrl, so holding both gives the fast speed.
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
                    transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
                }
                else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                {
                    transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
                    transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
                }
                else
                {
                    transform.position += transform.forward * normalMoveSpeed * Input.GetAxis("Vertical") * Time.deltaTime;
                    transform.position += transform.right * normalMoveSpeed * Input.GetAxis("Horizontal") * Time.deltaTime;
                }
            }
        }

        private void HeightUpdate()
        {
            // Moves along the camera's tilted up axis rather than world up, and holding both keys
            // cancels out.
            if (Input.GetKey(KeyCode.PageUp))
            {
                transform.position += transform.up * climbSpeed * Time.deltaTime;
            }
            if (Input.GetKey(KeyCode.PageDown))
            {
                transform.position -= transform.up * climbSpeed * Time.deltaTime;
            }
        }
    }
}
