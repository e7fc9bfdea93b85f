/*
 * Holds one frame's posture features for EAWS and classifies the frame into a BasicEawsPosture.
 * The raw-data overload copies trunk angles and joint altitudes and derives LowerArmIndex. The
 * label overload reads back support and the basic posture label, then classifies using the trunk
 * and altitude fields. Those fields must therefore be updated from raw data first in the same
 * frame, or the previous frame's values are used.
 */
using System;

namespace CYTATOR.Syverio.Ergo
{
	public class EawsPostureParameters
	{
		#region PublicAttributes

		public float TrunkFlexionExtensionDegree;
		public float TrunkAxialRotationDegree;
		public float TrunkLateralBendingDegree;

		public float NeckAltitude;
		public float LeftHandAltitude;
		public float RightHandAltitude;
		public float LeftElbowAltitude;
		public float RightElbowAltitude;
		public float LeftShoulderAltitude;
		public float RightShoulderAltitude;

		public float LowerArmIndex;

		public bool BackSupported;

		public BasicEawsPosture EawsPosture = BasicEawsPosture.StandingNormal;

        #endregion

        #region PrivateAttributes

        /// <summary>
        /// Either side is enough, and equal altitude counts as over the shoulder.
        /// </summary>
        private bool ElbowsOverShoulder =>
			LeftElbowAltitude >= LeftShoulderAltitude || RightElbowAltitude >= RightShoulderAltitude;

		/// <summary>
		/// Hands are compared with the neck altitude, not the head.
		/// </summary>
		private bool HandsOverHead => LeftHandAltitude >= NeckAltitude || RightHandAltitude >= NeckAltitude;

		#endregion

		#region PublicMethods

		public virtual void UpdateAssessmentParameters(RawPostureParameters rawData)
		{
			TrunkFlexionExtensionDegree = rawData.TrunkFlexionExtension;
			TrunkAxialRotationDegree = rawData.TrunkAxialRotation;
			TrunkLateralBendingDegree = rawData.TrunkLateralBending;

			LeftElbowAltitude = rawData.LeftElbowAltitude;
			RightElbowAltitude = rawData.RightElbowAltitude;
			LeftShoulderAltitude = rawData.LeftShoulderAltitude;
			RightShoulderAltitude = rawData.RightShoulderAltitude;

			NeckAltitude = rawData.NeckAltitude;
			LeftHandAltitude = rawData.LeftHandAltitude;
			RightHandAltitude = rawData.RightHandAltitude;

			float leftLowerArmIndex = GetLowerArmIndex(rawData.LeftElbowFlexion, rawData.LeftHandDistanceAway);
			float rightLowerArmIndex = GetLowerArmIndex(rawData.RightElbowFlexion, rawData.RightHandDistanceAway);
			// The larger of the two sides is kept, so one extended arm sets the index.
			LowerArmIndex = Math.Max(leftLowerArmIndex, rightLowerArmIndex);
		}

		public virtual void UpdateAssessmentParameters(LabelParameters labelParameters)
		{
			BackSupported = labelParameters.GetMeasure<bool>(Labeling.AssessmentMeasure.EAWSBackSupport);

			var postureLabel = (BasicPosture)labelParameters.GetMeasure<int>(Labeling.AssessmentMeasure.BasicPostureDetection);
			EawsPosture = GetEawsBasicPosture(postureLabel);
		}

		#endregion

		#region PrivateMethods

		/// <summary>
		/// The flexion magnitude is turned into an openness fraction. For example, 90° gives (180 -
		/// 90) / 180 = 0.5 and 0° gives 1. Any hand closer than 0.4 gives 0, and a magnitude above
		/// 180 gives a negative value.
		/// </summary>
		private float GetLowerArmIndex(float LowerArmFlexion, float handDistance)
		{
			LowerArmFlexion = 180 - Math.Abs(LowerArmFlexion);
			if (handDistance < 0.4)
			{
				return 0;
			}
			return LowerArmFlexion / 180;
		}

		/// <summary>
		/// Kneeling and crouching share one classifier. Labels not listed fall back to the standing
		/// rules.
		/// </summary>
		private BasicEawsPosture GetEawsBasicPosture(BasicPosture posture)
		{
			switch (posture)
			{
				case BasicPosture.Standing:
					return FindStandingEawsPosture();
				case BasicPosture.Sitting:
					return FindSittingEawsPosture();
				case BasicPosture.Kneeling:
					return FindKneelingOrCrouchingEawsPosture();
				case BasicPosture.Crouching:
					return FindKneelingOrCrouchingEawsPosture();
				case BasicPosture.Lying:
					return BasicEawsPosture.Lying;
				case BasicPosture.Climbing:
					return BasicEawsPosture.Climbing;
				default:
					return FindStandingEawsPosture();
			}
		}

		/// <summary>
		/// Trunk flexion is checked before arm height, so a bent trunk with raised hands is classed
		/// as bent. Flexion below 20, including negative extension, goes on to the arm checks.
		/// </summary>
		private BasicEawsPosture FindStandingEawsPosture()
		{
			if (TrunkFlexionExtensionDegree.IsBetween(20, 60))
			{
				return BasicEawsPosture.StandingBent;
			}
			if (TrunkFlexionExtensionDegree > 60)
			{
				return BasicEawsPosture.StandingStronglyBent;
			}
			if (HandsOverHead)
			{
				return BasicEawsPosture.StandingHandsUp;
			}
			if (ElbowsOverShoulder)
			{
				return BasicEawsPosture.StandingElbowsUp;
			}
			if (!BackSupported)
			{
				return BasicEawsPosture.StandingNormal;
			}
			return BasicEawsPosture.StandingSupport;
		}

		/// <summary>
		/// Sitting has a single bent class for any flexion of 20° or more.
		/// </summary>
		private BasicEawsPosture FindSittingEawsPosture()
		{
			if (TrunkFlexionExtensionDegree >= 20)
			{
				return BasicEawsPosture.SittingBent;
			}
			if (HandsOverHead)
			{
				return BasicEawsPosture.SittingHandsUp;
			}
			if (ElbowsOverShoulder)
			{
				return BasicEawsPosture.SittingElbowsUp;
			}
			if (!BackSupported)
			{
				return BasicEawsPosture.SittingNormal;
			}
			return BasicEawsPosture.SittingSupport;
		}

		private BasicEawsPosture FindKneelingOrCrouchingEawsPosture()
		{
			// Elbow height takes priority over trunk flexion here, the reverse of the standing
			// order.
			if (ElbowsOverShoulder)
			{
				return BasicEawsPosture.KneelingElbowsUp;
			}
			if (TrunkFlexionExtensionDegree >= 20)
				return BasicEawsPosture.KneelingBent;
			return BasicEawsPosture.KneelingNormal;
		}

		#endregion
	}
}
