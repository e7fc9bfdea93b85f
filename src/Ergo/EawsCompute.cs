/*
 * Produces a whole-body EAWS score from posture data. One EawsPostureEffect scores time spent in
 * each basic posture, and one EawsAsymmetricEffect per basic posture scores trunk rotation,
 * lateral bending and far reach. Each frame, SetBasicPostureScore records the posture and makes it
 * current, then the Update methods send asymmetric measurements to that posture's tracker.
 * UpdateEawsScore sums the asymmetric effects over all postures with a cap of 40, adds the
 * basic-posture sum and then adds the externally set forces, loads and extra scores.
 */
using System;
using System.Linq;

namespace CYTATOR.Syverio.Ergo
{
    public class EawsCompute : AbstractAssessmentCompute
    {
        #region PublicAttributes

        public EawsPostureEffect PostureEffects { get; } = new EawsPostureEffect();

        public EawsAsymmetricEffect[] AsymmetricEffects { get; } = new EawsAsymmetricEffect[EnumExtension.Count<BasicEawsPosture>()];

        public int TrunkRotationSumEffect { get; private set; }

        public int TrunkLateralBendingSumEffect { get; private set; }

        public int FarReachSumEffect { get; private set; }

        public int BasicPostureSumScore { get; private set; }

        public int AsymmetricSumScore { get; private set; }

        public int TotalFrames
        {
            get => PostureEffects.TotalFrames;
            // Clamped to at least 1 because it divides frame counts in EawsPostureEffect; setting
            // 0 stores 1.
            set => PostureEffects.TotalFrames = Math.Max(1, value);
        }

        public BasicEawsPosture EAWSPosture = BasicEawsPosture.StandingNormal;

        /// <summary>
        /// Resolved each time from EAWSPosture, so it changes as soon as the posture does.
        /// </summary>
        public EawsAsymmetricEffect AsymmetricEffect => AsymmetricEffects[(int)EAWSPosture];

        public float BasicPostureEffect => PostureEffects.BasicPostureEffects[(int)EAWSPosture];

        public int PostureScore { get; set; }

        public int ForcesScore { get; set; }

        public int LoadsScore { get; set; }

        public int ExtraScore { get; set; }

        public int WholeBodyScore { get; set; }

        #endregion

        #region PublicMethods

        public EawsCompute()
        {
            // Default window of 1000 frames before the accumulated data is cleared.
            TotalFrames = 1000;
            for (int i = 0; i < AsymmetricEffects.Length; ++i)
            {
                AsymmetricEffects[i] = new EawsAsymmetricEffect();
            }
        }

        public void UpdateEawsScore()
        {
            // Once more frames are counted than TotalFrames, everything resets, including
            // ForcesScore, LoadsScore and ExtraScore. This call then reports 0, and those three
            // must be set again.
            if (PostureEffects.PostureFrameSum > TotalFrames)
            {
                Clear();
            }

            TrunkRotationSumEffect = AsymmetricEffects.Sum(ae => ae.TrunkRotationEffect);
            TrunkLateralBendingSumEffect = AsymmetricEffects.Sum(ae => ae.TrunkLateralBendingEffect);
            FarReachSumEffect = AsymmetricEffects.Sum(ae => ae.FarReachEffect);
            BasicPostureSumScore = PostureEffects.BasicPostureSum;

            // The cap applies to the total over all postures, separately from each tracker's own
            // AsymmetricScore cap.
            AsymmetricSumScore = Math.Min(
                TrunkRotationSumEffect + TrunkLateralBendingSumEffect + FarReachSumEffect,
                EawsAsymmetricEffect.ASYMMETRIC_MAX);
            PostureScore = BasicPostureSumScore + AsymmetricSumScore;

            WholeBodyScore = PostureScore + ForcesScore + LoadsScore + ExtraScore;
        }

        public void Clear()
        {
            WholeBodyScore = 0;
            PostureScore = 0;
            AsymmetricSumScore = 0;
            ForcesScore = 0;
            LoadsScore = 0;
            ExtraScore = 0;

            TrunkRotationSumEffect = 0;
            TrunkLateralBendingSumEffect = 0;
            FarReachSumEffect = 0;
            PostureEffects.Clear();
            foreach (var e in AsymmetricEffects)
            {
                e.Clear();
            }
        }

        public void SetBasicPostureScore(BasicEawsPosture posture, bool bodySupport)
        {
            PostureEffects.SetBasicPostureScore(posture, bodySupport);
            // Counts the frame before switching the current posture, so later Update calls feed
            // this posture's tracker.
            EAWSPosture = posture;
        }

        public void UpdateTrunkRotationEffect(float twist)
        {
            AsymmetricEffect.UpdateTrunkRotationEffect(twist);
        }

        public void UpdateTrunkLateralBendingEffect(float lateral)
        {
            AsymmetricEffect.UpdateTrunkBendingEffect(lateral);
        }

        public void UpdateFarReachEffect(float distanceIndex)
        {
            AsymmetricEffect.UpdateFarReachEffect(distanceIndex);
        }

        #endregion
    }
}
