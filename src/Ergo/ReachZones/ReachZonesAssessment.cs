/*
 * Rates how far each hand reaches by testing its position against two nested vertical cylinders
 * anchored beside the hips, one pair per side. Compute derives a horizontal right axis from the
 * hips' forward direction. It places the right zone centre at an offset from the hips and the left
 * centre at the mirrored offset, then stores one criticality per hand in the score.
 * UpdateColorLevels copies each hand's criticality onto that arm's upper arm, forearm and hand, so
 * the colors show the values from the last Compute call.
 */
using System;
using System.Linq;
using CYTATOR.Syverio;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo.ReachZones
{
    public class ReachZonesAssessment: AbstractScorableRapidAssessment
    {
        /// <summary>
        /// The zone centre sits ZONES_CENTER_X along the right axis and ZONES_CENTER_Y straight up
        /// from the hips. The inner zone has radius 0.3 (squared 0.09) and total height 0.3. The
        /// outer zone has radius 0.5 (squared 0.25) and total height 0.6.
        /// </summary>
        private const float ZONES_CENTER_X = 0.16f;
        private const float ZONES_CENTER_Y = 0.222f;
        private const float LOW_ZONE_SQUARED_RADIUS = 0.09f;
        private const float LOW_ZONE_HALF_HEIGHT = 0.15f;
        private const float MEDIUM_ZONE_SQUARED_RADIUS = 0.25f;
        private const float MEDIUM_ZONE_HALF_HEIGHT = 0.3f;

        private readonly ReachZonesAssessmentScore m_Score = new ReachZonesAssessmentScore();

        public override int[] Criticalities { get; } = (int[])Enum.GetValues(typeof(ErgonomicsCriticality));

        public override int[] LimbsMaxScores { get; } = ArrayExtension.Populate<int>(new int[9], 1);

        public override AbstractAssessmentScore Score => m_Score;

        public override RapidAssessment AssessmentType => RapidAssessment.ReachZones;

        public override int[] MaxColorLevels => ArrayExtension.Populate(new int[(int)ColoredBone.LastBone], 2);

        public override int ScoreTicks => EnumExtension.Count<ErgonomicsCriticality>();

        public override int MinScore => 0;

        public override int MaxScore => 2;

        public override void Compute(RawPostureParameters rawPostureParameters,
                                     LabelParameters labelParameters,
                                     IAssessmentAvatar assessmentAvatar)
        {
            // Crossing up with the hips' forward gives a vector that stays horizontal even when
            // the hips tilt. If forward were vertical, the cross product would be zero, and so
            // would the sideways part of the offset.
            Vector3 spineRight = Vector3.Cross(Vector3.up, assessmentAvatar.Forward(HumanBodyBones.Hips)).normalized;
            var zonesCenterRelativeToSpineBase =
                ZONES_CENTER_X * spineRight +
                ZONES_CENTER_Y * Vector3.up;
            // Negating x and z flips only the horizontal part of the offset. This puts the left
            // centre 0.16 to the left of the hips, at the same height as the right one.
            var leftZonesCenterRelativeToSpineBase = new Vector3(
                -zonesCenterRelativeToSpineBase.x,
                zonesCenterRelativeToSpineBase.y,
                -zonesCenterRelativeToSpineBase.z);

            Vector3 spineBasePosition = assessmentAvatar.Position(HumanBodyBones.Hips);
            m_Score.LeftHandCriticality = (int)GetCriticality(assessmentAvatar.Position(HumanBodyBones.LeftHand), spineBasePosition + leftZonesCenterRelativeToSpineBase);
            m_Score.RightHandCriticality = (int)GetCriticality(assessmentAvatar.Position(HumanBodyBones.RightHand), spineBasePosition + zonesCenterRelativeToSpineBase);
        }

        public override void UpdateColorLevels()
        {
            int leftHandCriticality = m_Score.LeftHandCriticality;
            ColorLevels.SetColorLevel(ColoredBone.LeftArmColor, leftHandCriticality);
            ColorLevels.SetColorLevel(ColoredBone.LeftForearmColor, leftHandCriticality);
            ColorLevels.SetColorLevel(ColoredBone.LeftHandColor, leftHandCriticality);

            int rightHandCriticality = m_Score.RightHandCriticality;
            ColorLevels.SetColorLevel(ColoredBone.RightArmColor, rightHandCriticality);
            ColorLevels.SetColorLevel(ColoredBone.RightForearmColor, rightHandCriticality);
            ColorLevels.SetColorLevel(ColoredBone.RightHandColor, rightHandCriticality);
        }

        private ErgonomicsCriticality GetCriticality(Vector3 point, Vector3 zonesCenter)
        {
            // Squared distance to the vertical axis through the centre is compared with the
            // squared radii, so no square root is needed. Example: a hand 0.2 from the axis (0.04)
            // and 0.1 above the centre is Low. One 0.4 away (0.16) and 0.25 above is Medium. One
            // 0.2 away but 0.4 above fails both height bands and is High.
            float squaredDistanceFromAxis = Vector3Extension.SquaredDistanceToLine(point, zonesCenter, Vector3.up);
            if (point.y.IsBetween(zonesCenter.y - LOW_ZONE_HALF_HEIGHT, zonesCenter.y + LOW_ZONE_HALF_HEIGHT) && squaredDistanceFromAxis <= LOW_ZONE_SQUARED_RADIUS)
                return ErgonomicsCriticality.Low;

            if (point.y.IsBetween(zonesCenter.y - MEDIUM_ZONE_HALF_HEIGHT, zonesCenter.y + MEDIUM_ZONE_HALF_HEIGHT) && squaredDistanceFromAxis <= MEDIUM_ZONE_SQUARED_RADIUS)
                return ErgonomicsCriticality.Medium;

            return ErgonomicsCriticality.High;
        }
    }

    public class ReachZonesAssessmentScore : BasicAssessmentScore
    {
        /// <summary>
        /// The left hand's criticality is kept in Result[0] and the right hand's in Result[1].
        /// </summary>
        public int LeftHandCriticality
        {
            get => Result[0];
            set => Result[0] = value;
        }

        public int RightHandCriticality
        {
            get => Result[1];
            set => Result[1] = value;
        }

        public ReachZonesAssessmentScore() : base(2, 0)
        {
        }

        public ReachZonesAssessmentScore(ReachZonesAssessmentScore instance) : base(instance)
        {

        }

        /// <summary>
        /// Goes through the copy constructor, so the returned score is a separate object from this
        /// one.
        /// </summary>
        public override AbstractAssessmentScore Clone()
        {
            return new ReachZonesAssessmentScore(this);
        }
    }
}
