/*
 * Captures one posture snapshot from an IAssessmentAvatar as plain fields. UpdateFromAvatar first
 * reads the needed bones' axes and positions, then passes those vectors to the avatar's
 * per-measure methods and stores each returned angle, altitude, flag or distance. The avatar does
 * the measuring, so units and sign conventions follow its methods. This class only chooses which
 * bone axes and positions go into each call, and it works out the shoulder elevation inputs
 * itself. Fields keep their values between updates, and BasicPosture is never touched by an
 * update.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
	public class RawPostureParameters
	{
		/// <summary>
		/// Trunk angles are measured from hips and chest axes, and neck angles from chest and head
		/// axes.
		/// </summary>
		public float TrunkFlexionExtension;
		public float TrunkLateralBending;
		public float TrunkAxialRotation;

		public float NeckFlexionExtension;
		public float NeckLateralBending;
		public float NeckAxialRotation;

		/// <summary>
		/// Shoulder, elbow and wrist values come in left and right pairs, each computed by a
		/// parallel call on that side's own bones.
		/// </summary>
		public float RightShoulderFlexionExtension;
		public float LeftShoulderFlexionExtension;
		public float RightShoulderAbductionAdduction;
		public float LeftShoulderAbductionAdduction;

		public float RightElbowFlexion;
		public float LeftElbowFlexion;
		public float RightElbowLateralFlexion;
		public float LeftElbowLateralFlexion;

		public float RightWristFlexionExtension;
		public float LeftWristFlexionExtension;
		public float RightWristDeviation;
		public float LeftWristDeviation;
		public float RightForearmPronosupination;
		public float LeftForearmPronosupination;

		/// <summary>
		/// Leg values chain from parent to child: hips to upper leg, upper leg to lower leg, and
		/// lower leg to foot.
		/// </summary>
		public float RightUpperLegForwardFlexion;
		public float LeftUpperLegForwardFlexion;
		public float RightUpperLegAbduction;
		public float LeftUpperLegAbduction;

		public float RightLowerLegForwardFlexion;
		public float LeftLowerLegForwardFlexion;
		public float RightLowerLegLateralFlexion;
		public float LeftLowerLegLateralFlexion;

		public float RightAnkleForwardFlexion;
		public float LeftAnkleForwardFlexion;
		public float RightAnkleLateralFlexion;
		public float LeftAnkleLateralFlexion;
		public float RightAnkleTwist;
		public float LeftAnkleTwist;

		/// <summary>
		/// Every altitude here is taken against one ground elevation computed from both feet during
		/// the same update.
		/// </summary>
		public float RightHandAltitude;
		public float LeftHandAltitude;
		public float RightElbowAltitude;
		public float LeftElbowAltitude;
		public float RightShoulderAltitude;
		public float LeftShoulderAltitude;
		public float RightFootAltitude;
		public float LeftFootAltitude;
		public float HeartAltitude;
		public float NeckAltitude;
		public float EyesAltitude;
		/// <summary>
		/// Shoulder elevation is built from an angle and a lateral length that UpdateFromAvatar
		/// computes before handing them to the avatar.
		/// </summary>
		public float RightShoulderElevation;
		public float LeftShoulderElevation;

		/// <summary>
		/// Set by comparing each hand's displacement with the hips displacement.
		/// </summary>
		public bool RightArmCrossingMiddleLine;
		public bool LeftArmCrossingMiddleLine;

		public float RightHandDistanceAway;
		public float LeftHandDistanceAway;

		/// <summary>
		/// Defaults to Standing. UpdateFromAvatar never assigns it, so only a caller changes it.
		/// </summary>
		public BasicPosture BasicPosture = BasicPosture.Standing;

		/// <summary>
		/// Leaves every number at 0 and both flags false until UpdateFromAvatar runs.
		/// </summary>
		public RawPostureParameters() {}

		/// <summary>
		/// Fills every field except BasicPosture from the given avatar straight away.
		/// </summary>
		public RawPostureParameters(IAssessmentAvatar assessmentAvatar)
		{
			UpdateFromAvatar(assessmentAvatar);
		}

		/// <summary>
		/// Collects axes and positions first, then derives angles, altitudes and the custom
		/// measures in that order. Every step calls the avatar, so it must not be null.
		/// </summary>
		public void UpdateFromAvatar(IAssessmentAvatar assessmentAvatar)
		{
			// Joints direction axis

			var bodyUp = assessmentAvatar.Up(HumanBodyBones.Hips);
			// Hips axes are the reference frame for the trunk and upper-leg measures, and bodyUp
			// also feeds the hand distances.
			var bodyRight = assessmentAvatar.Right(HumanBodyBones.Hips);
			var bodyForward = assessmentAvatar.Forward(HumanBodyBones.Hips);

			// Chest axes are the reference for the neck, the lateral elbow measures and the
			// shoulder elevation angle and length.
			var chestUp = assessmentAvatar.Up(HumanBodyBones.Chest);
			var chestRight = assessmentAvatar.Right(HumanBodyBones.Chest);
			var chestForward = assessmentAvatar.Forward(HumanBodyBones.Chest);

			// Only the neck's Up axis is read, and it is used solely for the eyes altitude.
			var neckUp = assessmentAvatar.Up(HumanBodyBones.Neck);

			var headUp = assessmentAvatar.Up(HumanBodyBones.Head);
			var headForward = assessmentAvatar.Forward(HumanBodyBones.Head);

			var leftShoulderUp = assessmentAvatar.Up(HumanBodyBones.LeftShoulder);
			var leftShoulderRight = assessmentAvatar.Right(HumanBodyBones.LeftShoulder);
			var leftShoulderForward = assessmentAvatar.Forward(HumanBodyBones.LeftShoulder);

			var rightShoulderUp = assessmentAvatar.Up(HumanBodyBones.RightShoulder);
			var rightShoulderRight = assessmentAvatar.Right(HumanBodyBones.RightShoulder);
			var rightShoulderForward = assessmentAvatar.Forward(HumanBodyBones.RightShoulder);

			// Arm and forearm bones need only Up and Right. Their Right axes are what the
			// shoulder, elbow and wrist calls compare, whereas the leg calls compare Up axes.
			var leftArmUp = assessmentAvatar.Up(HumanBodyBones.LeftUpperArm);
			var leftArmRight = assessmentAvatar.Right(HumanBodyBones.LeftUpperArm);

			var rightArmUp = assessmentAvatar.Up(HumanBodyBones.RightUpperArm);
			var rightArmRight = assessmentAvatar.Right(HumanBodyBones.RightUpperArm);

			var leftForearmUp = assessmentAvatar.Up(HumanBodyBones.LeftLowerArm);
			var leftForearmRight = assessmentAvatar.Right(HumanBodyBones.LeftLowerArm);

			var rightForearmUp = assessmentAvatar.Up(HumanBodyBones.RightLowerArm);
			var rightForearmRight = assessmentAvatar.Right(HumanBodyBones.RightLowerArm);

			var leftHandUp = assessmentAvatar.Up(HumanBodyBones.LeftHand);
			var leftHandRight = assessmentAvatar.Right(HumanBodyBones.LeftHand);
			var leftHandForward = assessmentAvatar.Forward(HumanBodyBones.LeftHand);

			var rightHandUp = assessmentAvatar.Up(HumanBodyBones.RightHand);
			var rightHandRight = assessmentAvatar.Right(HumanBodyBones.RightHand);
			var rightHandForward = assessmentAvatar.Forward(HumanBodyBones.RightHand);

			var leftUpperLegUp = assessmentAvatar.Up(HumanBodyBones.LeftUpperLeg);
			var leftUpperLegRight = assessmentAvatar.Right(HumanBodyBones.LeftUpperLeg);
			var leftUpperLegForward = assessmentAvatar.Forward(HumanBodyBones.LeftUpperLeg);

			var rightUpperLegUp = assessmentAvatar.Up(HumanBodyBones.RightUpperLeg);
			var rightUpperLegRight = assessmentAvatar.Right(HumanBodyBones.RightUpperLeg);
			var rightUpperLegForward = assessmentAvatar.Forward(HumanBodyBones.RightUpperLeg);

			var leftLowerLegUp = assessmentAvatar.Up(HumanBodyBones.LeftLowerLeg);
			var leftLowerLegRight = assessmentAvatar.Right(HumanBodyBones.LeftLowerLeg);
			var leftLowerLegForward = assessmentAvatar.Forward(HumanBodyBones.LeftLowerLeg);

			var rightLowerLegUp = assessmentAvatar.Up(HumanBodyBones.RightLowerLeg);
			var rightLowerLegRight = assessmentAvatar.Right(HumanBodyBones.RightLowerLeg);
			var rightLowerLegForward = assessmentAvatar.Forward(HumanBodyBones.RightLowerLeg);

			// Feet need only Up and Forward: Up for ankle flexion and lateral flexion, Forward for
			// the twist.
			var leftFootUp = assessmentAvatar.Up(HumanBodyBones.LeftFoot);
			var leftFootForward = assessmentAvatar.Forward(HumanBodyBones.LeftFoot);

			var rightFootUp = assessmentAvatar.Up(HumanBodyBones.RightFoot);
			var rightFootForward = assessmentAvatar.Forward(HumanBodyBones.RightFoot);

			// Joint position coordinates
			var hipsCoordinates = assessmentAvatar.Position(HumanBodyBones.Hips);
			var heartCoordinates = assessmentAvatar.Position(HumanBodyBones.Chest);
			var neckCoordinates = assessmentAvatar.Position(HumanBodyBones.Neck);
			var headCoordinates = assessmentAvatar.Position(HumanBodyBones.Head);
			var leftShoulderCoordinates = assessmentAvatar.Position(HumanBodyBones.LeftShoulder);
			var rightShoulderCoordinates = assessmentAvatar.Position(HumanBodyBones.RightShoulder);
			// Upper-arm positions are used only for the shoulder elevation lengths, and lower-arm
			// positions only for the elbow altitudes.
			var leftArmCoordinates = assessmentAvatar.Position(HumanBodyBones.LeftUpperArm);
			var rightArmCoordinates = assessmentAvatar.Position(HumanBodyBones.RightUpperArm);
			var leftForeArmCoordinates = assessmentAvatar.Position(HumanBodyBones.LeftLowerArm);
			var rightForeArmCoordinates = assessmentAvatar.Position(HumanBodyBones.RightLowerArm);
			var leftHandCoordinates = assessmentAvatar.Position(HumanBodyBones.LeftHand);
			var rightHandCoordinates = assessmentAvatar.Position(HumanBodyBones.RightHand);
			var leftFootCoordinates = assessmentAvatar.Position(HumanBodyBones.LeftFoot);
			var rightFootCoordinates = assessmentAvatar.Position(HumanBodyBones.RightFoot);

			// Raw angles

			TrunkFlexionExtension = assessmentAvatar.TrunkFlexionExtension(Vector3.up, chestUp, bodyRight);
			// Trunk flexion-extension is taken against world Vector3.up with bodyRight as its
			// third axis, whereas lateral bending and axial rotation compare chest axes with hips
			// axes.
			TrunkLateralBending = assessmentAvatar.TrunkLateralBending(bodyUp, chestUp, bodyForward);
			TrunkAxialRotation = assessmentAvatar.TrunkAxialRotation(bodyForward, chestForward, bodyUp);

			// Neck angles compare head axes with chest axes rather than with hips or world axes.
			NeckFlexionExtension = assessmentAvatar.NeckFlexionExtension(chestUp, headUp, chestRight);
			NeckLateralBending = assessmentAvatar.NeckLateralBending(chestUp, headUp, chestForward);
			NeckAxialRotation = assessmentAvatar.NeckAxialRotation(chestForward, headForward, chestUp);

			// Each shoulder call passes the shoulder bone's Up axis, the upper arm's Right axis
			// and a third shoulder axis: Right for flexion-extension and Forward for
			// abduction-adduction.
			LeftShoulderFlexionExtension = assessmentAvatar.LeftShoulderFlexionExtension(leftShoulderUp, leftArmRight, leftShoulderRight);
			RightShoulderFlexionExtension = assessmentAvatar.RightShoulderFlexionExtension(rightShoulderUp, rightArmRight, rightShoulderRight);
			LeftShoulderAbductionAdduction = assessmentAvatar.LeftShoulderAbductionAdduction(leftShoulderUp, leftArmRight, leftShoulderForward);
			RightShoulderAbductionAdduction = assessmentAvatar.RightShoulderAbductionAdduction(rightShoulderUp, rightArmRight, rightShoulderForward);

			// Elbow flexion compares the upper arm and forearm Right axes, with the upper arm's Up
			// as the third axis. Lateral flexion instead compares the forearm with chest Forward
			// and Up, so it depends on torso orientation.
			LeftElbowFlexion = assessmentAvatar.LeftElbowFlexion(leftArmRight, leftForearmRight, leftArmUp);
			RightElbowFlexion = assessmentAvatar.RightElbowFlexion(rightArmRight, rightForearmRight, rightArmUp);
			LeftElbowLateralFlexion = assessmentAvatar.LeftElbowLateralFlexion(chestForward, leftForearmRight, chestUp);
			RightElbowLateralFlexion = assessmentAvatar.RightElbowLateralFlexion(chestForward, rightForearmRight, chestUp);

			// Wrist flexion and deviation both compare hand Right with forearm Right and differ
			// only in the third axis: hand Forward versus forearm Up.
			LeftWristFlexionExtension = assessmentAvatar.LeftWristFlexionExtension(leftForearmRight, leftHandRight, leftHandForward);
			RightWristFlexionExtension = assessmentAvatar.RightWristFlexionExtension(rightForearmRight, rightHandRight, rightHandForward);
			LeftWristDeviation = assessmentAvatar.LeftWristDeviation(leftForearmRight, leftHandRight, leftForearmUp);
			RightWristDeviation = assessmentAvatar.RightWristDeviation(rightForearmRight, rightHandRight, rightForearmUp);
			// Pronosupination receives the Up axes of hand, forearm and upper arm, plus the
			// forearm and upper arm Right axes.
			LeftForearmPronosupination = assessmentAvatar.LeftForearmPronosupination(leftHandUp, leftForearmUp, leftArmUp, leftForearmRight, leftArmRight);
			RightForearmPronosupination = assessmentAvatar.RightForearmPronosupination(rightHandUp, rightForearmUp, rightArmUp, rightForearmRight, rightArmRight);

			// Upper legs are compared with hips Up, using hips Right for forward flexion and hips
			// Forward for abduction. Lower legs and ankles repeat the same pattern one segment
			// further down.
			LeftUpperLegForwardFlexion = assessmentAvatar.LeftUpperLegForwardFlexion(bodyUp, leftUpperLegUp, bodyRight);
			RightUpperLegForwardFlexion = assessmentAvatar.RightUpperLegForwardFlexion(bodyUp, rightUpperLegUp, bodyRight);
			LeftUpperLegAbduction = assessmentAvatar.LeftUpperLegAbduction(bodyUp, leftUpperLegUp, bodyForward);
			RightUpperLegAbduction = assessmentAvatar.RightUpperLegAbduction(bodyUp, rightUpperLegUp, bodyForward);

			LeftLowerLegForwardFlexion = assessmentAvatar.LeftLowerLegForwardFlexion(leftUpperLegUp, leftLowerLegUp, leftUpperLegRight);
			RightLowerLegForwardFlexion = assessmentAvatar.RightLowerLegForwardFlexion(rightUpperLegUp, rightLowerLegUp, rightUpperLegRight);
			LeftLowerLegLateralFlexion = assessmentAvatar.LeftLowerLegLateralFlexion(leftUpperLegUp, leftLowerLegUp, leftUpperLegForward);
			RightLowerLegLateralFlexion = assessmentAvatar.RightLowerLegLateralFlexion(rightUpperLegUp, rightLowerLegUp, rightUpperLegForward);

			LeftAnkleForwardFlexion = assessmentAvatar.LeftAnkleForwardFlexion(leftLowerLegUp, leftFootUp, leftLowerLegRight);
			RightAnkleForwardFlexion = assessmentAvatar.RightAnkleForwardFlexion(rightLowerLegUp, rightFootUp, rightLowerLegRight);
			LeftAnkleLateralFlexion = assessmentAvatar.LeftAnkleLateralFlexion(leftLowerLegUp, leftFootUp, leftLowerLegForward);
			RightAnkleLateralFlexion = assessmentAvatar.RightAnkleLateralFlexion(rightLowerLegUp, rightFootUp, rightLowerLegForward);
			// Twist compares the foot's Forward with the lower leg's Forward, using the lower
			// leg's Up as the third axis.
			LeftAnkleTwist = assessmentAvatar.LeftAnkleTwist(leftFootForward, leftLowerLegForward, leftLowerLegUp);
			RightAnkleTwist = assessmentAvatar.RightAnkleTwist(rightFootForward, rightLowerLegForward, rightLowerLegUp);

			// Altitudes
			var groundElevation = assessmentAvatar.GroundElevation(leftFootCoordinates, rightFootCoordinates);
			// groundElevation is computed once from both feet, before any altitude call, so that
			// feet, hands, elbows, shoulders, heart, neck and eyes all share one ground reference.
			LeftFootAltitude = assessmentAvatar.LeftFootAltitude(leftFootCoordinates, groundElevation);
			RightFootAltitude = assessmentAvatar.RightFootAltitude(rightFootCoordinates, groundElevation);
			LeftHandAltitude = assessmentAvatar.LeftHandAltitude(leftHandCoordinates, groundElevation);
			RightHandAltitude = assessmentAvatar.RightHandAltitude(rightHandCoordinates, groundElevation);
			// Elbow altitude uses the lower arm bone position.
			LeftElbowAltitude = assessmentAvatar.LeftElbowAltitude(leftForeArmCoordinates, groundElevation);
			RightElbowAltitude = assessmentAvatar.RightElbowAltitude(rightForeArmCoordinates, groundElevation);
			LeftShoulderAltitude = assessmentAvatar.LeftShoulderAltitude(leftShoulderCoordinates, groundElevation);
			RightShoulderAltitude = assessmentAvatar.RightShoulderAltitude(rightShoulderCoordinates, groundElevation);
			HeartAltitude = assessmentAvatar.HeartAltitude(heartCoordinates, groundElevation);
			NeckAltitude = assessmentAvatar.NeckAltitude(neckCoordinates, groundElevation);
			// Eyes altitude receives the head and neck Up axes together with the head position.
			EyesAltitude = assessmentAvatar.EyesAltitude(headUp, neckUp, headCoordinates, groundElevation);

			// Custom 
			var leftElevationAngle = Vector3.SignedAngle(chestRight, leftShoulderRight, -leftShoulderForward);
			// Takes the part of the shoulder-to-upper-arm offset that lies along chestRight, as a
			// magnitude, so it is never negative. For example, an offset of (0.1, 0.05, 0) with
			// chestRight = (1, 0, 0) gives 0.1.
			var leftElevationLength = Vector3.Magnitude(Vector3.Project((leftArmCoordinates - leftShoulderCoordinates), chestRight));
			LeftShoulderElevation = assessmentAvatar.LeftShoulderElevation(leftElevationAngle, leftElevationLength);
			
			var rightElevationAngle = Vector3.SignedAngle(chestRight, rightShoulderRight, rightShoulderForward);
			var rightElevationLength = Vector3.Magnitude(Vector3.Project((rightArmCoordinates - rightShoulderCoordinates), chestRight));
			RightShoulderElevation = assessmentAvatar.RightShoulderElevation(rightElevationAngle, rightElevationLength);
		
			// The hips displacement is read once and compared with each hand's displacement.
			var displacementCoord = assessmentAvatar.Displacement(HumanBodyBones.Hips);
			LeftArmCrossingMiddleLine = assessmentAvatar.LeftArmCrossingMiddleLine(displacementCoord, assessmentAvatar.Displacement(HumanBodyBones.LeftHand));
			RightArmCrossingMiddleLine = assessmentAvatar.RightArmCrossingMiddleLine(displacementCoord, assessmentAvatar.Displacement(HumanBodyBones.RightHand));

			// Hand distance uses the hips position and bodyUp, so it does not depend on the feet
			// or the ground elevation.
			LeftHandDistanceAway = assessmentAvatar.LeftHandDistanceAway(hipsCoordinates, leftHandCoordinates, bodyUp);
			RightHandDistanceAway = assessmentAvatar.RightHandDistanceAway(hipsCoordinates, rightHandCoordinates, bodyUp);
		}
	}
}
