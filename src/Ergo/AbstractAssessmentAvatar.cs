using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Computes posture measurands from the values of an assessment avatar.
    /// </summary>
    public abstract class AbstractAssessmentAvatar : IAssessmentAvatar
    {
        /// <summary>
        /// Returns the up direction in the world coordinate system of the specified <paramref name="bone"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public abstract Vector3 Up(HumanBodyBones bone);

        /// <summary>
        /// Returns the right direction in the world coordinate system of the specified <paramref name="bone"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public abstract Vector3 Right(HumanBodyBones bone);

        /// <summary>
        /// Returns the forward direction in the world coordinate system of the specified <paramref name="bone"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public abstract Vector3 Forward(HumanBodyBones bone);

        /// <summary>
        /// Returns the position in the world coordinate system of the the specified <paramref name="bone"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public abstract Vector3 Position(HumanBodyBones bone);

        /// <summary>
        /// Returns the displacement (rotation + position) of the specified <paramref name="bone"/>.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public abstract Displacement Displacement(HumanBodyBones bone);

        /// <summary>
        /// Returns the signed-angle between the upward vector of the <see cref="HumanBodyBones.Hips"/> and <see cref="HumanBodyBones.UpperChest"/>.<br/>
        /// (Or, if the <see cref="HumanBodyBones.UpperChest"/> is not defined, <see cref="HumanBodyBones.Chest"/> bone).
        /// </summary>
        /// <param name="hipsUp">Upward vector of the <see cref="HumanBodyBones.Hips"/>.</param>
        /// <param name="chestUp">Upward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> bone.</param>
        /// <param name="hipsRight">Right vector of the <see cref="HumanBodyBones.Hips"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> in the plane given by <paramref name="hipsRight"/>.</returns>
        public float TrunkFlexionExtension(Vector3 hipsUp, Vector3 chestUp, Vector3 hipsRight)
        {
            // Vector3.SignedAngle gives a value in [-180, 180]; its sign follows the rotation
            // about hipsRight, so leaning the chest one way around that axis reads positive and
            // the other way negative.
            return Vector3.SignedAngle(hipsUp, chestUp, hipsRight);
        }

        /// <summary>
        /// Returns the projection-angle between the upward vector of the <see cref="HumanBodyBones.Hips"/> and <see cref="HumanBodyBones.UpperChest"/>.<br/>
        /// (Or, if the <see cref="HumanBodyBones.UpperChest"/> is not defined, <see cref="HumanBodyBones.Chest"/> bone).
        /// </summary>
        /// <param name="hipsUp">Upward vector of the Hips bone.</param>
        /// <param name="chestUp">Upward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> bone.</param>
        /// <param name="hipsForward">Forward vector of the <see cref="HumanBodyBones.Hips"/>.</param>
        /// <returns>The lateral inclination angle of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> in the plane given by <paramref name="hipsForward"/>.</returns>
        public float TrunkLateralBending(Vector3 hipsUp, Vector3 chestUp, Vector3 hipsForward)
        {
            // ProjectionAngle measures the angle after both vectors are projected onto the plane
            // normal to hipsForward, so forward lean does not feed into the lateral value.
            return hipsUp.ProjectionAngle(chestUp, hipsForward);
        }

        /// <summary>
        /// Returns the projection-angle between the forward vector of the <see cref="HumanBodyBones.Hips"/> and the <see cref="HumanBodyBones.UpperChest"/>.<br/>
        /// (Or, if the <see cref="HumanBodyBones.UpperChest"/> is not defined, <see cref="HumanBodyBones.Chest"/> bone).
        /// </summary>
        /// <param name="hipsForward">Forward vector of the <see cref="HumanBodyBones.Hips"/>.</param>
        /// <param name="chestForward">Forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <param name="hipsUp">Upward vector of the <see cref="HumanBodyBones.Hips"/>.</param>
        /// <returns>The axial rotatation angle of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> in the plane given by <paramref name="hipsUp"/>.</returns>
        public float TrunkAxialRotation(Vector3 hipsForward, Vector3 chestForward, Vector3 hipsUp)
        {
            // The forward vectors are projected onto the plane normal to hipsUp, so flexion and
            // bending are kept out of the twist value.
            return hipsForward.ProjectionAngle(chestForward, hipsUp);
        }

        /// <summary>
        /// Returns the signed-angle between the up vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> and <see cref="HumanBodyBones.Head"/>.
        /// </summary>
        /// <param name="chestUp">Upward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <param name="headUp">Upward vector of the <see cref="HumanBodyBones.Head"/>.</param>
        /// <param name="chestRight">Right vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.Head"/> in the plane given by <paramref name="chestRight"/>.</returns>
        public float NeckFlexionExtension(Vector3 chestUp, Vector3 headUp, Vector3 chestRight)
        {
            // Same construction as the trunk flexion, but taken relative to the chest, so leaning
            // the whole trunk does not count as neck flexion.
            return Vector3.SignedAngle(chestUp, headUp, chestRight);
        }

        /// <summary>
        /// Returns the projection-angle between the up vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> and <see cref="HumanBodyBones.Head"/>.
        /// </summary>
        /// <param name="chestUp">Upward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <param name="headUp">Upward vector of the <see cref="HumanBodyBones.Head"/>.</param>
        /// <param name="chestForward">Forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <returns>The lateral-bending angle of the <see cref="HumanBodyBones.Head"/> in the plane given by <paramref name="chestForward"/>.</returns>
        public float NeckLateralBending(Vector3 chestUp, Vector3 headUp, Vector3 chestForward)
        {
            return chestUp.ProjectionAngle(headUp, chestForward);
        }

        /// <summary>
        /// Returns the projection-angle between the forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> and <see cref="HumanBodyBones.Head"/>.
        /// </summary>
        /// <param name="chestForward">Forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <param name="headForward">Forward vector of the <see cref="HumanBodyBones.Head"/>.</param>
        /// <param name="chestUp">Up vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <returns>The axial-rotation angle of the <see cref="HumanBodyBones.Head"/> in the plane given by <paramref name="chestUp"/>.</returns>
        public float NeckAxialRotation(Vector3 chestForward, Vector3 headForward, Vector3 chestUp)
        {
            return chestForward.ProjectionAngle(headForward, chestUp);
        }

        /// <summary>
        /// Returns the signed-angle between the up vector of the <see cref="HumanBodyBones.LeftShoulder"/> vs the right vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.
        /// </summary>
        /// <param name="leftShoulderUp">Upward vector of the <see cref="HumanBodyBones.LeftShoulder"/>.</param>
        /// <param name="leftUpperArmRight">Right vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.</param>
        /// <param name="leftShoulderRight">Right vector of the <see cref="HumanBodyBones.LeftShoulder"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.LeftUpperArm"/> in the plane given by the right vector of the <see cref="HumanBodyBones.LeftShoulder"/>.</returns>
        public float LeftShoulderFlexionExtension(Vector3 leftShoulderUp, Vector3 leftUpperArmRight, Vector3 leftShoulderRight)
        {
            // The left side uses the negated shoulder right axis so that raising either arm
            // forward gives the same sign as the right side.
            return Vector3.SignedAngle(leftShoulderUp, leftUpperArmRight, -leftShoulderRight);
        }

        /// <summary>
        /// Returns the signed-angle between the up vector of the <see cref="HumanBodyBones.RightShoulder"/> vs the right vector of the <see cref="HumanBodyBones.RightUpperArm"/>.
        /// </summary>
        /// <param name="rightShoulderUp">Upward vector of the <see cref="HumanBodyBones.RightShoulder"/>.</param>
        /// <param name="rightUpperArmRight">Right vector of the <see cref="HumanBodyBones.RightUpperArm"/>.</param>
        /// <param name="rightShoulderRight">Right vector of the <see cref="HumanBodyBones.RightShoulder"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.RightUpperArm"/> in the plane given by the right vector of the <see cref="HumanBodyBones.RightShoulder"/>.</returns>
        public float RightShoulderFlexionExtension(Vector3 rightShoulderUp, Vector3 rightUpperArmRight, Vector3 rightShoulderRight)
        {
            // Both the reference and the axis are negated on the right side so that the sign
            // matches the left arm's flexion.
            return Vector3.SignedAngle(-rightShoulderUp, rightUpperArmRight, -rightShoulderRight);
        }

        /// <summary>
        /// Returns the projection-angle between the up vector of the <see cref="HumanBodyBones.LeftShoulder"/> vs the right vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.
        /// </summary>
        /// <param name="leftShoulderUp">Upward vector of the <see cref="HumanBodyBones.LeftShoulder"/>.</param>
        /// <param name="leftUpperArmRight">Right vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.</param>
        /// <param name="leftShoulderForward">Forward vector of the <see cref="HumanBodyBones.LeftShoulder"/>.</param>
        /// <returns>The abduction-adduction angle (clamped to # range[0;180] degrees # ) of the <see cref="HumanBodyBones.LeftUpperArm"/> in the plane given by the forward vector of the <see cref="HumanBodyBones.LeftShoulder"/>.</returns>
        public float LeftShoulderAbductionAdduction(Vector3 leftShoulderUp, Vector3 leftUpperArmRight, Vector3 leftShoulderForward)
        {
            // Negative projection values are clamped to 0 and values above 180 to 180, so
            // adduction past the body's neutral line is reported as 0.
            return Mathf.Clamp(Vector3Extension.ProjectionAngle(-leftShoulderUp, -leftUpperArmRight, -leftShoulderForward), 0, 180);
        }

        /// <summary>
        /// Returns the projection-angle between the up vector of the <see cref="HumanBodyBones.RightShoulder"/> vs the right vector of the <see cref="HumanBodyBones.RightUpperArm"/>.
        /// </summary>
        /// <param name="rightShoulderUp">Upward vector of the <see cref="HumanBodyBones.RightShoulder"/>.</param>
        /// <param name="rightUpperArmRight">Right vector of the <see cref="HumanBodyBones.RightUpperArm"/>.</param>
        /// <param name="rightShoulderForward">Forward vector of the <see cref="HumanBodyBones.RightShoulder"/>.</param>
        /// <returns>The abduction-adduction angle (clamped to # range[0;180] degrees # ) of the <see cref="HumanBodyBones.RightUpperArm"/> in the plane given by the forward vector of the <see cref="HumanBodyBones.RightShoulder"/>.</returns>
        public float RightShoulderAbductionAdduction(Vector3 rightShoulderUp, Vector3 rightUpperArmRight, Vector3 rightShoulderForward)
        {
            // Unlike the left side, only the shoulder up vector is negated here; changing one sign
            // without the others flips the mirrored result.
            return Mathf.Clamp(Vector3Extension.ProjectionAngle(-rightShoulderUp, rightUpperArmRight, rightShoulderForward), 0, 180);
        }

        /// <summary>
        /// Returns the signed-angle between the right vector of the <see cref="HumanBodyBones.LeftUpperArm"/> vs the right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.
        /// </summary>
        /// <param name="leftUpperArmRight">Right vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.</param>
        /// <param name="leftLowerArmRight">Right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</param>
        /// <param name="leftUpperArmUp">Upward vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.LeftLowerArm"/> in the plane given by the up vector of the <see cref="HumanBodyBones.LeftUpperArm"/>.</returns>
        public float LeftElbowFlexion(Vector3 leftUpperArmRight, Vector3 leftLowerArmRight, Vector3 leftUpperArmUp)
        {
            // The left elbow uses the upper arm up axis as it is, while the right elbow negates
            // it, so both sides report flexion with the same sign.
            return Vector3.SignedAngle(leftUpperArmRight, leftLowerArmRight, leftUpperArmUp);
        }

        /// <summary>
        /// Returns the signed-angle between the right vector of the <see cref="HumanBodyBones.RightUpperArm"/> vs the right vector of the <see cref="HumanBodyBones.RightLowerArm"/>.
        /// </summary>
        /// <param name="rightUpperArmRight">Right vector of the <see cref="HumanBodyBones.RightUpperArm"/>.</param>
        /// <param name="rightLowerArmRight">Right vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</param>
        /// <param name="rightUpperArmUp">Upward vector of the <see cref="HumanBodyBones.RightUpperArm"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.RightLowerArm"/> in the plane given by the up vector of the <see cref="HumanBodyBones.RightUpperArm"/>.</returns>
        public float RightElbowFlexion(Vector3 rightUpperArmRight, Vector3 rightLowerArmRight, Vector3 rightUpperArmUp)
        {
            // The negated axis mirrors the left-side sign convention.
            return Vector3.SignedAngle(rightUpperArmRight, rightLowerArmRight, -rightUpperArmUp);
        }

        /// <summary>
        /// Returns the signed-angle between the forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> vs the right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.
        /// </summary>
        /// <param name="chestForward">Forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> bone.</param>
        /// <param name="leftLowerArmRight">Right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</param>
        /// <param name="chestUp">Upward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <returns>The lateral extension angle of the <see cref="HumanBodyBones.LeftLowerArm"/> in the plane given by the up vector of the <see cref="HumanBodyBones.UpperChest"/> or the <see cref="HumanBodyBones.Chest"/>.</returns>
        public float LeftElbowLateralFlexion(Vector3 chestForward, Vector3 leftLowerArmRight, Vector3 chestUp)
        {
            // The lower arm direction and the chest up axis are both negated so that the left
            // result matches the sign of the right side.
            return Vector3.SignedAngle(chestForward, -leftLowerArmRight, -chestUp);
        }

        /// <summary>
        /// Returns the signed-angle between the forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> vs the right vector of the <see cref="HumanBodyBones.RightLowerArm"/>.
        /// </summary>
        /// <param name="chestForward">Forward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/> bone.</param>
        /// <param name="rightLowerArmRight">Right vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</param>
        /// <param name="chestUp">Upward vector of the <see cref="HumanBodyBones.UpperChest"/> or <see cref="HumanBodyBones.Chest"/>.</param>
        /// <returns>The lateral extension angle of the <see cref="HumanBodyBones.RightLowerArm"/> in the plane given by the up vector of the <see cref="HumanBodyBones.UpperChest"/> or the <see cref="HumanBodyBones.Chest"/>.</returns>
        public float RightElbowLateralFlexion(Vector3 chestForward, Vector3 rightLowerArmRight, Vector3 chestUp)
        {
            // Measured against the chest forward direction, not the upper arm, so this value also
            // includes any rotation of the shoulder.
            return Vector3.SignedAngle(chestForward, rightLowerArmRight, chestUp);
        }

        /// <summary>
        /// Returns the signed-angle between the right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>  vs the right vector of the <see cref="HumanBodyBones.LeftHand"/>.
        /// </summary>
        /// <param name="leftLowerArmRight">Right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</param>
        /// <param name="leftHandRight">Right vector of the <see cref="HumanBodyBones.LeftHand"/>.</param>
        /// <param name="leftLowerArmForward">Forward vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.LeftHand"/> in the plane given by the forward vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</returns>
        public float LeftWristFlexionExtension(Vector3 leftLowerArmRight, Vector3 leftHandRight, Vector3 leftLowerArmForward)
        {
            // The left and right wrist differ only in the sign of the axis; that negation is what
            // keeps the two sides symmetric.
            return Vector3.SignedAngle(leftLowerArmRight, leftHandRight, leftLowerArmForward);
        }

        /// <summary>
        /// Returns the signed-angle between the right vector of the <see cref="HumanBodyBones.RightLowerArm"/>  vs the right vector of the <see cref="HumanBodyBones.RightHand"/>.
        /// </summary>
        /// <param name="rightLowerArmRight">Right vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</param>
        /// <param name="rightHandRight">Right vector of the <see cref="HumanBodyBones.RightHand"/>.</param>
        /// <param name="rightLowerArmForward">Forward vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</param>
        /// <returns>The flexion-extension angle of the <see cref="HumanBodyBones.RightHand"/> in the plane given by the forward vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</returns>
        public float RightWristFlexionExtension(Vector3 rightLowerArmRight, Vector3 rightHandRight, Vector3 rightLowerArmForward)
        {
            // The negated forearm axis mirrors the left wrist convention.
            return Vector3.SignedAngle(rightLowerArmRight, rightHandRight, -rightLowerArmForward);
        }

        /// <summary>
        /// Returns the signed-angle between the right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>  vs the right vector of the <see cref="HumanBodyBones.LeftHand"/>.
        /// </summary>
        /// <param name="leftLowerArmRight">Right vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</param>
        /// <param name="leftHandRight">Right vector of the <see cref="HumanBodyBones.LeftHand"/>.</param>
        /// <param name="leftLowerArmUp">Up vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</param>
        /// <returns>The deviation angle of the <see cref="HumanBodyBones.LeftHand"/> in the plane given by the up vector of the <see cref="HumanBodyBones.LeftLowerArm"/>.</returns>
        public float LeftWristDeviation(Vector3 leftLowerArmRight, Vector3 leftHandRight, Vector3 leftLowerArmUp)
        {
            // The deviation uses the same right vectors as the flexion, but about the forearm up
            // axis rather than its forward axis.
            return Vector3.SignedAngle(leftLowerArmRight, leftHandRight, leftLowerArmUp);
        }

        /// <summary>
        /// Returns the signed-angle between the right vector of the <see cref="HumanBodyBones.RightLowerArm"/>  vs the right vector of the <see cref="HumanBodyBones.RightHand"/>.
        /// </summary>
        /// <param name="rightLowerArmRight">Right vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</param>
        /// <param name="rightHandRight">Right vector of the <see cref="HumanBodyBones.RightHand"/>.</param>
        /// <param name="rightLowerArmUp">Up vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</param>
        /// <returns>The deviation angle of the <see cref="HumanBodyBones.RightHand"/> in the plane given by the up vector of the <see cref="HumanBodyBones.RightLowerArm"/>.</returns>
        public float RightWristDeviation(Vector3 rightLowerArmRight, Vector3 rightHandRight, Vector3 rightLowerArmUp)
        {
            // The negated axis mirrors the left-side deviation sign.
            return Vector3.SignedAngle(rightLowerArmRight, rightHandRight, -rightLowerArmUp);
        }

        /// <summary>
        /// Pronosupination is the sum of two signed twists: the hand relative to the forearm plus
        /// the forearm relative to the upper arm. For example, 30 plus -10 gives 20 degrees.
        /// </summary>
        public float LeftForearmPronosupination(Vector3 leftHandUp, Vector3 leftLowerArmUp,
            Vector3 leftUpperArmUp, Vector3 leftLowerArmRight, Vector3 leftUpperArmRight)
        {
            // The negated right axes on the left side mirror the right side's convention; both
            // terms must keep the same sign scheme or the sum will partly cancel.
            return leftHandUp.ProjectionSignedAngle(leftLowerArmUp, -leftLowerArmRight) +
                   leftLowerArmUp.ProjectionSignedAngle(leftUpperArmUp, -leftUpperArmRight);
        }

        public float RightForearmPronosupination(Vector3 rightHandUp, Vector3 rightLowerArmUp,
            Vector3 rightUpperArmUp, Vector3 rightLowerArmRight, Vector3 rightUpperArmRight)
        {
            // The right side uses the un-negated axes, the mirror image of the left side.
            return rightHandUp.ProjectionSignedAngle(rightLowerArmUp, rightLowerArmRight) +
                   rightLowerArmUp.ProjectionSignedAngle(rightUpperArmUp, rightUpperArmRight);
        }

        /// <summary>
        /// The up vectors are negated so that both the hips and the thigh reference point downward;
        /// standing upright then reads close to 0.
        /// </summary>
        public float LeftUpperLegForwardFlexion(Vector3 hipsUp, Vector3 leftUpperLegUp, Vector3 hipsRight)
        {
            return Vector3.SignedAngle(-hipsUp, -leftUpperLegUp, -hipsRight);
        }

        /// <summary>
        /// The axis is identical on the left and right sides, so hip flexion has the same sign on
        /// both legs.
        /// </summary>
        public float RightUpperLegForwardFlexion(Vector3 hipsUp, Vector3 rightUpperLegUp, Vector3 hipsRight)
        {
            return Vector3.SignedAngle(-hipsUp, -rightUpperLegUp, -hipsRight);
        }

        /// <summary>
        /// The axis is negated for the left leg only, so that spreading either leg outward gives
        /// the same sign.
        /// </summary>
        public float LeftUpperLegAbduction(Vector3 hipsUp, Vector3 leftUpperLegUp, Vector3 hipsForward)
        {
            return Vector3.SignedAngle(-hipsUp, -leftUpperLegUp, -hipsForward);
        }

        /// <summary>
        /// The un-negated forward axis mirrors the left-leg abduction.
        /// </summary>
        public float RightUpperLegAbduction(Vector3 hipsUp, Vector3 rightUpperLegUp, Vector3 hipsForward)
        {
            return Vector3.SignedAngle(-hipsUp, -rightUpperLegUp, hipsForward);
        }

        /// <summary>
        /// The knee angle is measured in the thigh's own frame, so it is independent of hip
        /// flexion.
        /// </summary>
        public float LeftLowerLegForwardFlexion(Vector3 leftUpperLegUp, Vector3 leftLowerLegUp,
            Vector3 leftUpperLegRight)
        {
            return Vector3.SignedAngle(leftUpperLegUp, leftLowerLegUp, leftUpperLegRight);
        }

        public float RightLowerLegForwardFlexion(Vector3 rightUpperLegUp, Vector3 rightLowerLegUp,
            Vector3 rightUpperLegRight)
        {
            return Vector3.SignedAngle(rightUpperLegUp, rightLowerLegUp, rightUpperLegRight);
        }

        /// <summary>
        /// The left and right lateral knee angles use the same axis, so they are not mirrored; an
        /// outward bend reads with opposite signs on the two legs.
        /// </summary>
        public float LeftLowerLegLateralFlexion(Vector3 leftUpperLegUp, Vector3 leftLowerLegUp,
            Vector3 leftUpperLegForward)
        {
            return Vector3.SignedAngle(leftUpperLegUp, leftLowerLegUp, leftUpperLegForward);
        }

        public float RightLowerLegLateralFlexion(Vector3 rightUpperLegUp, Vector3 rightLowerLegUp,
            Vector3 rightUpperLegForward)
        {
            return Vector3.SignedAngle(rightUpperLegUp, rightLowerLegUp, rightUpperLegForward);
        }

        /// <summary>
        /// Negating all three vectors changes the angle's sign, but the magnitude stays the same.
        /// </summary>
        public float LeftAnkleForwardFlexion(Vector3 leftLowerLegUp, Vector3 leftFootUp, Vector3 leftLowerLegRight)
        {
            return Vector3.SignedAngle(-leftLowerLegUp, -leftFootUp, -leftLowerLegRight);
        }

        public float RightAnkleForwardFlexion(Vector3 rightLowerLegUp, Vector3 rightFootUp, Vector3 rightLowerLegRight)
        {
            return Vector3.SignedAngle(-rightLowerLegUp, -rightFootUp, -rightLowerLegRight);
        }

        public float LeftAnkleLateralFlexion(Vector3 leftLowerLegUp, Vector3 leftFootUp, Vector3 leftLowerLegForward)
        {
            return Vector3.SignedAngle(-leftLowerLegUp, -leftFootUp, -leftLowerLegForward);
        }

        public float RightAnkleLateralFlexion(Vector3 rightLowerLegUp, Vector3 rightFootUp, Vector3 rightLowerLegForward)
        {
            return Vector3.SignedAngle(-rightLowerLegUp, -rightFootUp, -rightLowerLegForward);
        }

        /// <summary>
        /// Note the argument order here: the foot is the reference and the lower leg is the target,
        /// the reverse of the other joint measures.
        /// </summary>
        public float LeftAnkleTwist(Vector3 leftFootForward, Vector3 leftLowerLegForward, Vector3 leftLowerLegUp)
        {
            return Vector3.SignedAngle(leftFootForward, leftLowerLegForward, leftLowerLegUp);
        }

        /// <summary>
        /// The negated axis on the right side mirrors the left ankle twist.
        /// </summary>
        public float RightAnkleTwist(Vector3 rightFootForward, Vector3 rightLowerLegForward, Vector3 rightLowerLegUp)
        {
            return Vector3.SignedAngle(rightFootForward, rightLowerLegForward, -rightLowerLegUp);
        }

        /// <summary>
        /// The lower foot stands in as the ground height; every altitude below subtracts this
        /// value, called feetContactPoint.
        /// </summary>
        public float GroundElevation(Vector3 leftFootPosition, Vector3 rightFootPosition)
        {
            return Mathf.Min(leftFootPosition.y, rightFootPosition.y);
        }

        /// <summary>
        /// The altitudes are world y differences, so they assume that world up is vertical and do
        /// not follow a tilted hips frame.
        /// </summary>
        public float LeftFootAltitude(Vector3 leftFootPosition, float feetContactPoint)
        {
            return leftFootPosition.y - feetContactPoint;
        }

        public float RightFootAltitude(Vector3 rightFootPosition, float feetContactPoint)
        {
            return rightFootPosition.y - feetContactPoint;
        }

        public float LeftHandAltitude(Vector3 leftHandPosition, float feetContactPoint)
        {
            return leftHandPosition.y - feetContactPoint;
        }
        public float RightHandAltitude(Vector3 rightHandPosition, float feetContactPoint)
        {
            return rightHandPosition.y - feetContactPoint;
        }

        public float LeftElbowAltitude(Vector3 leftLowerArmPosition, float feetContactPoint)
        {
            return leftLowerArmPosition.y - feetContactPoint;
        }

        public float RightElbowAltitude(Vector3 rightLowerArmPosition, float feetContactPoint)
        {
            return rightLowerArmPosition.y - feetContactPoint;
        }

        public float LeftShoulderAltitude(Vector3 leftShoulderPosition, float feetContactPoint)
        {
            return leftShoulderPosition.y - feetContactPoint;
        }

        public float RightShoulderAltitude(Vector3 rightShoulderPosition, float feetContactPoint)
        {
            return rightShoulderPosition.y - feetContactPoint;
        }

        /// <summary>
        /// The chest position is used as the heart height.
        /// </summary>
        public float HeartAltitude(Vector3 chestPosition, float feetContactPoint)
        {
            return chestPosition.y - feetContactPoint;
        }

        public float NeckAltitude(Vector3 neckPosition, float feetContactPoint)
        {
            return neckPosition.y - feetContactPoint;
        }

        /// <summary>
        /// The eyes are placed a fixed 0.08 units above the head bone, scaled by how closely headUp
        /// aligns with neckUp.
        /// </summary>
        public float EyesAltitude(Vector3 headUp, Vector3 neckUp, Vector3 headPosition,
            float feetContactPoint)
        {
            // With unit vectors, the magnitude of this projection is |cos| of the head-to-neck
            // angle, so a bent head lowers the offset. At 60 degrees the offset is 0.04.
            Vector3 headUpProjection = Vector3.Project(headUp, neckUp);

            // Only the world y of the head is taken; the offset is always added upward, and it
            // never goes negative because it is a magnitude.
            return headPosition.y + 0.08f * Vector3.Magnitude(headUpProjection) - feetContactPoint;
        }

        /// <summary>
        /// The step length is a magnitude, so it never says which foot is ahead: a 0.3 separation
        /// reads 0.3 either way.
        /// </summary>
        public float FootStepLength(
            Vector3 leftFootPosition, Vector3 rightFootPosition,
            Vector3 hipsForward)
        {
            return
                Vector3.Magnitude(Vector3.Project(rightFootPosition - leftFootPosition,
                    hipsForward));
        }

        /// <summary>
        /// The width is measured along the hips right axis, so turning the hips changes what counts
        /// as width and what counts as length.
        /// </summary>
        public float FootStepWidth(
            Vector3 leftFootPosition, Vector3 rightFootPosition,
            Vector3 hipsRight)
        {
            return Vector3.Magnitude(Vector3.Project(rightFootPosition - leftFootPosition,
                hipsRight));
        }

        /// <summary>
        /// The height difference between the feet is measured along hipsUp, not world y, so leaning
        /// the trunk mixes length into height.
        /// </summary>
        public float FootStepHeight(
            Vector3 leftFootPosition, Vector3 rightFootPosition,
            Vector3 hipsUp)
        {
            return
                Vector3.Magnitude(Vector3.Project(rightFootPosition - leftFootPosition,
                    hipsUp));
        }

        /// <summary>
        /// This is the vertical rise of a lever of the given length raised by the given angle in
        /// degrees. For example, sin(30 degrees) times 0.3 gives 0.15.
        /// </summary>
        public float LeftShoulderElevation(
            float leftShoulderAngle, float leftShoulderLever)
        {
            return Mathf.Sin(Mathf.Deg2Rad * leftShoulderAngle) * leftShoulderLever;
        }

        public float RightShoulderElevation(
            float rightShoulderAngle, float rightShoulderLever)
        {
            return Mathf.Sin(Mathf.Deg2Rad * rightShoulderAngle) * rightShoulderLever;
        }

        /// <summary>
        /// The hand is expressed in the hips' local frame; crossing means in front of the hips (z
        /// &gt; 0) and past the midline on the opposite side (x &gt; 0 for the left hand).
        /// </summary>
        public bool LeftArmCrossingMiddleLine(Displacement hips, Displacement leftHand)
        {
            Vector3 leftHandLocalPosition = (hips.Inverse() * leftHand).position;

            return leftHandLocalPosition.x > 0 && leftHandLocalPosition.z > 0;
        }

        /// <summary>
        /// This is the mirror of the left-hand test: the right hand crosses when local x &lt; 0.
        /// </summary>
        public bool RightArmCrossingMiddleLine(Displacement hips, Displacement rightHand)
        {
            Vector3 rightHandLocalPosition = (hips.Inverse() * rightHand).position;

            return rightHandLocalPosition.x < 0 && rightHandLocalPosition.z > 0;
        }

        /// <summary>
        /// Both points are flattened onto the plane normal to hipsUp, so a raised or lowered hand
        /// does not change its horizontal reach distance.
        /// </summary>
        public float LeftHandDistanceAway(Vector3 hipsPosition,
            Vector3 leftHandPosition, Vector3 hipsUp)
        {
            Vector3 leftHandPositionProjection = Vector3.ProjectOnPlane(leftHandPosition, hipsUp);

            return Vector3.Distance(Vector3.ProjectOnPlane(hipsPosition, hipsUp), leftHandPositionProjection);
        }

        public float RightHandDistanceAway(Vector3 hipsPosition,
            Vector3 rightHandPosition, Vector3 hipsUp)
        {
            Vector3 rightHandProjection = Vector3.ProjectOnPlane(rightHandPosition, hipsUp);

            return Vector3.Distance(Vector3.ProjectOnPlane(hipsPosition, hipsUp), rightHandProjection);
        }
    }
}
