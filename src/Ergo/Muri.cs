/*
 * Scores one frame of posture for the Muri assessment, rating nine criteria and summing the
 * ratings into a single result whose declared range is 9 to 27. Compute copies raw angles and
 * label measures into MuriPostureParameters. It then maps each value to an index in a small table
 * of reference levels, adds one, and stores the rating in the score's per-criterion array.
 * UpdateColorLevels groups those ratings into head, trunk, arm, hand and leg colour levels, so it
 * reads whatever the last Compute stored.
 */
using System.Linq;
using CYTATOR.Syverio.Maths;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
	public class Muri : AbstractScorableRapidAssessment
	{
		public const float HAND_ELEVATION_TOLERANCE = .1f;

		public Muri()
		{
		}

		/// <summary>
		/// Holds one entry of 3 for each of the nine criteria.
		/// </summary>
		public override int[] LimbsMaxScores { get; } = {3, 3, 3, 3, 3, 3, 3, 3, 3};

		public override int[] Criticalities { get; } = {0, 11, 13};

		public static readonly int ScoreNumbers = 3;
		public static readonly int CriteriasLength = EnumExtension.Count<MuriScore>();

		public override AbstractAssessmentScore Score => m_Score;

		public override RapidAssessment AssessmentType => RapidAssessment.Muri;

		public override int MinScore => 9;

		public override int MaxScore => 27;

		public override int ScoreTicks => 9;

		public override int[] MaxColorLevels => new[] {27, 6, 6, 6, 6, 4, 4, 4, 6, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4};

		/// <summary>
		/// Each table holds three ascending reference levels, in degrees for the angles, and
		/// Compute turns the index found for a measured value into a rating by adding one.
		/// </summary>
		private readonly float[] trunkLevels = { 0f, 15f, 30f };
		private readonly float[] trunkLateralBendingLevels = { 0f, 15f, 45f };
		private readonly float[] trunkTwistLevels = { 0f, 45f, 90f };
		private readonly float[] legsStretchingLevels = { 0f, 30f, 60f };
		private readonly float[] wristTwistLevels = {0f, 90f, 180f};
		private readonly float[] transportWeightLevels = { 0f, 3f, 5f };

		private readonly MuriPostureParameters m_MuriParam = new MuriPostureParameters();

		private readonly BasicAssessmentScore m_Score = new BasicAssessmentScore(1, EnumExtension.Count<MuriScore>());

		public override void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters, IAssessmentAvatar assessmentAvatar)
		{
			m_MuriParam.UpdateAssessmentParameters(rawPostureParameters);
			m_MuriParam.UpdateAssessmentParameters(labelParameters);

			// Trunk flexion is matched with its sign, while lateral bending and twist use absolute
			// values.
			m_Score.MiddleSideTab[(int)MuriScore.Trunk] = trunkLevels.ClosestTo(m_MuriParam.TrunkFlexionExtensionDegree) + 1;
			m_Score.MiddleSideTab[(int)MuriScore.TrunkLateralBending] = trunkLateralBendingLevels.ClosestTo(Mathf.Abs(m_MuriParam.TrunkLateralBendingDegree)) + 1;
			// For example, a rotation of 50° either way is closest to 45°, which is index 1, so the score is
			// 2.
			m_Score.MiddleSideTab[(int)MuriScore.TrunkTwist] = trunkTwistLevels.ClosestTo(Mathf.Abs(m_MuriParam.TrunkAxialRotationDegree)) + 1;
			m_Score.MiddleSideTab[(int)MuriScore.WristTwist] = ComputeWristTwist(m_MuriParam.LeftForearmPronosupinationDegree, m_MuriParam.RightForearmPronosupinationDegree);
			m_Score.MiddleSideTab[(int)MuriScore.WristAltitude] = ComputeWristAltitude(m_MuriParam.LeftHandAltitude, m_MuriParam.RightHandAltitude, m_MuriParam.LeftShoulderAltitude, m_MuriParam.RightShoulderAltitude);
			// The grip quality enum value is used directly, plus one.
			m_Score.MiddleSideTab[(int)MuriScore.LiftGrip] = (int) m_MuriParam.LiftQuality + 1;
			m_Score.MiddleSideTab[(int)MuriScore.LiftWeight] = ComputeTransport(m_MuriParam.LiftWeight);
			m_Score.MiddleSideTab[(int)MuriScore.Legs] = ComputeLegsFlexion(m_MuriParam.LeftKneeDegree, m_MuriParam.RightKneeDegree);
			// The walk slot is fixed at 1, so it always adds its minimum to the total.
			m_Score.MiddleSideTab[(int)MuriScore.Walk] = 1;
			
			// The total is the sum of every slot in MiddleSideTab, including the fixed Walk slot.
			m_Score.Result[0] = m_Score.MiddleSideTab.Sum();
		}

		public override void UpdateColorLevels()
		{
			// The head shows the overall sum rather than a group rating.
			ColorLevels.SetColorLevel(ColoredBone.HeadColor, m_Score.Result[0]);
			// Each group subtracts its number of criteria, so a group at its minimum maps to
			// colour level 0. For example, trunk ratings of 2, 1 and 1 give 1.
			var trunk =
				m_Score.MiddleSideTab[(int)MuriScore.Trunk] +
				m_Score.MiddleSideTab[(int)MuriScore.TrunkTwist] +
				m_Score.MiddleSideTab[(int)MuriScore.TrunkLateralBending]
				- 3;

			ColorLevels.SetColorLevel(ColoredBone.LeftClavicularColor, trunk);
			ColorLevels.SetColorLevel(ColoredBone.RightClavicularColor, trunk);
			ColorLevels.SetColorLevel(ColoredBone.LumbarColor, trunk);
			ColorLevels.SetColorLevel(ColoredBone.ThoracicColor, trunk);
			ColorLevels.SetColorLevel(ColoredBone.WaistColor, trunk);

			var arms =
				m_Score.MiddleSideTab[(int)MuriScore.LiftWeight] +
				m_Score.MiddleSideTab[(int)MuriScore.LiftGrip]
				- 2;

			ColorLevels.SetColorLevel(ColoredBone.LeftArmColor, arms);
			ColorLevels.SetColorLevel(ColoredBone.RightArmColor, arms);
			ColorLevels.SetColorLevel(ColoredBone.LeftForearmColor, arms);
			ColorLevels.SetColorLevel(ColoredBone.RightForearmColor, arms);

			var hands =
				m_Score.MiddleSideTab[(int)MuriScore.WristAltitude] +
				m_Score.MiddleSideTab[(int)MuriScore.WristTwist]
				- 2;

			ColorLevels.SetColorLevel(ColoredBone.LeftHandColor, hands);
			ColorLevels.SetColorLevel(ColoredBone.RightHandColor, hands);

			// Walk is always 1, so this reduces to the Legs rating minus one.
			var legs =
				m_Score.MiddleSideTab[(int)MuriScore.Legs] +
				m_Score.MiddleSideTab[(int)MuriScore.Walk]
				- 2;

			ColorLevels.SetColorLevel(ColoredBone.LeftThighColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.RightThighColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.LeftLegColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.RightLegColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.LeftAnkleColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.RightAnkleColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.LeftToesColor, legs);
			ColorLevels.SetColorLevel(ColoredBone.RightToesColor, legs);
		}

		private int ComputeWristTwist(float leftTwist, float rightTwist)
		{
			// Both forearm rotations add up regardless of direction; for example, -60° and 50°
			// give 110°.
			var totalTwist = Mathf.Abs(leftTwist) + Mathf.Abs(rightTwist);
			return wristTwistLevels.ClosestTo(totalTwist) + 1;
		}

		private int ComputeWristAltitude(float leftHandAlt, float rightHandAlt, float leftShoulderAlt, float rightShoudlerAlt)
		{
			// The higher hand is compared with the shoulder on the same side, and on a tie the
			// right side is used.
			var handAlt = rightHandAlt;
			var shoulderAlt = rightShoudlerAlt;
			if (leftHandAlt > handAlt)
			{
				handAlt = leftHandAlt;
				shoulderAlt = leftShoulderAlt;
			}

			// A hand within 0.1 of shoulder height scores 2, a hand further above scores 3, and
			// one further below scores 1. For example, a hand at 1.45 against a shoulder at 1.40
			// differs by 0.05, which gives 2.
			if (Mathf.Abs(handAlt - shoulderAlt) <= HAND_ELEVATION_TOLERANCE)
				return 2;

			return handAlt > shoulderAlt ? 3 : 1;
		}

		private int ComputeLegsFlexion(float leftKneeDegree, float rightKneeDegree)
		{
			// Only the smaller of the two knee angles is rated.
			var kneeDegree = Mathf.Min(leftKneeDegree, rightKneeDegree);
			return legsStretchingLevels.ClosestTo(kneeDegree) + 1;
		}

		private int ComputeTransport(float weight)
		{
			return transportWeightLevels.LowerNearIndex(weight) + 1;
		}
	}
}
