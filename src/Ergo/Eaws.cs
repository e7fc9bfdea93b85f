/*
 * Turns one frame of raw posture and label parameters into Eaws scores. It refreshes
 * EawsParameters from both inputs, runs the single EawsCompute through its update steps, and
 * copies the computed totals and per-effect values into a BasicAssessmentScore. Result is indexed
 * by EawsWholeScore and MiddleSideTab by EawsPostureScore. SetFrameCount and Clear act on the same
 * compute object that Compute drives, so that object is shared across all three.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <inheritdoc cref="AbstractScorableRapidAssessment" />
    public class Eaws : AbstractScorableRapidAssessment
    {
        public readonly EawsPostureParameters EawsParameters = new EawsPostureParameters();
        private readonly EawsCompute m_EawsCompute = new EawsCompute();
        /// <summary>
        /// Both array sizes come from enum member counts, so every enum value cast to int is a
        /// valid index. The constructor fills both arrays with 1 until the first Compute call
        /// overwrites them.
        /// </summary>
        private readonly BasicAssessmentScore m_Score = new BasicAssessmentScore(
            EnumExtension.Count<EawsWholeScore>(),
            EnumExtension.Count<EawsPostureScore>());

        public override AbstractAssessmentScore Score => m_Score;

        public override RapidAssessment AssessmentType => RapidAssessment.Eaws;

        /// <summary>
        /// Holds nine entries, all zero; nothing in this class writes to them.
        /// </summary>
        public override int[] LimbsMaxScores { get; } = new int[9];

        public override int ScoreTicks => 8;

        /// <summary>
        /// Builds a new array on every read, with one entry per colored bone and each entry set to
        /// 6. AvatarColorLevels divides a bone's level by this entry to pick the bone's gradient
        /// color.
        /// </summary>
        public override int[] MaxColorLevels => new int[(int)ColoredBone.LastBone].Populate(6);

        /// <summary>
        /// GetCriticality searches these ascending thresholds with the total score and casts the
        /// resulting index to ErgonomicsCriticality.
        /// </summary>
        public override int[] Criticalities { get; } = {0, 25, 50};

        public override int MinScore => 0;

        public override int MaxScore => 175;

        public EawsAsymmetricEffect AsymmetricEffect => m_EawsCompute.AsymmetricEffect;

        public override void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters, IAssessmentAvatar assessmentAvatar)
        {
            // Both inputs must be applied before the compute steps below read from EawsParameters.
            EawsParameters.UpdateAssessmentParameters(rawPostureParameters);
            EawsParameters.UpdateAssessmentParameters(labelParameters);

            m_EawsCompute.SetBasicPostureScore(EawsParameters.EawsPosture, EawsParameters.BackSupported);
            m_EawsCompute.UpdateTrunkRotationEffect(EawsParameters.TrunkAxialRotationDegree);
            m_EawsCompute.UpdateTrunkLateralBendingEffect(EawsParameters.TrunkLateralBendingDegree);
            m_EawsCompute.UpdateFarReachEffect(EawsParameters.LowerArmIndex);
            // UpdateEawsScore runs after the posture and effect updates. Every score property
            // below is read only after it.
            m_EawsCompute.UpdateEawsScore();

            m_Score.Result[(int)EawsWholeScore.WholeBody] = m_EawsCompute.WholeBodyScore;
            m_Score.Result[(int)EawsWholeScore.Posture] = m_EawsCompute.PostureScore;
            m_Score.Result[(int)EawsWholeScore.Loads] = m_EawsCompute.LoadsScore;
            m_Score.Result[(int)EawsWholeScore.Force] = m_EawsCompute.ForcesScore;
            m_Score.Result[(int)EawsWholeScore.Extra] = m_EawsCompute.ExtraScore;
            m_Score.Result[(int)EawsWholeScore.PostureEffectSum] = m_EawsCompute.BasicPostureSumScore;
            m_Score.Result[(int)EawsWholeScore.AsymmetryEffectSum] = m_EawsCompute.AsymmetricSumScore;
            m_Score.Result[(int)EawsWholeScore.TrunkRotationSum] = m_EawsCompute.TrunkRotationSumEffect;
            m_Score.Result[(int)EawsWholeScore.TrunkLateralSum] = m_EawsCompute.TrunkLateralBendingSumEffect;
            m_Score.Result[(int)EawsWholeScore.FarReachSum] = m_EawsCompute.FarReachSumEffect;

            // The posture enum value itself is stored as an int. The remaining effect and
            // intensity values come from the compute object's AsymmetricEffect.
            m_Score.MiddleSideTab[(int)EawsPostureScore.BasicPostureState] = (int)EawsParameters.EawsPosture;
            m_Score.MiddleSideTab[(int)EawsPostureScore.BasicPositionEffect] = Convert.ToInt32(m_EawsCompute.BasicPostureEffect);
            m_Score.MiddleSideTab[(int)EawsPostureScore.AsymmetryEffect] = m_EawsCompute.AsymmetricEffect.AsymmetricScore;
            m_Score.MiddleSideTab[(int)EawsPostureScore.TrunkRotationEffect] = m_EawsCompute.AsymmetricEffect.TrunkRotationEffect;
            m_Score.MiddleSideTab[(int)EawsPostureScore.TrunkLateralEffect] = m_EawsCompute.AsymmetricEffect.TrunkLateralBendingEffect;
            m_Score.MiddleSideTab[(int)EawsPostureScore.FarReachEffect] = m_EawsCompute.AsymmetricEffect.FarReachEffect;
            m_Score.MiddleSideTab[(int)EawsPostureScore.TrunkRotationIntensity] = m_EawsCompute.AsymmetricEffect.TrunkRotationIntensity;
            m_Score.MiddleSideTab[(int)EawsPostureScore.TrunkLateralIntensity] = m_EawsCompute.AsymmetricEffect.TrunkLateralBendingIntensity;
            m_Score.MiddleSideTab[(int)EawsPostureScore.FarReachIntensity] = m_EawsCompute.AsymmetricEffect.FarReachIntensity;
        }

        /// <summary>
        /// Forwards the count to the same m_EawsCompute instance that Compute drives.
        /// </summary>
        public void SetFrameCount(int count)
        {
            m_EawsCompute.TotalFrames = count;
        }

        /// <summary>
        /// Resets through the same shared m_EawsCompute instance.
        /// </summary>
        public void Clear()
        {
            m_EawsCompute.Clear();
        }
    }
}
