/*
 * Computes an EAWS-style posture score from the reviewed frames. Each frame's MiddleSideTab gives
 * a basic posture index plus three asymmetry intensities. Frame counts go into one shared
 * EawsPostureEffect, and intensities go into one EawsAsymmetricEffect per posture. Afterwards,
 * each posture seen in at least one frame gets its effects, intensities and time share copied into
 * EawsPostureStats, and unseen postures are cleared. MeanScore is the summed basic effects plus
 * the summed asymmetric effects, capped at EawsAsymmetricEffect.ASYMMETRIC_MAX.
 */
using System;
using System.Linq;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Statistics {
    public class EawsStatisticResult : AbstractStatisticResult {
        public BasicEawsPostureData[] EawsPostureStats;

        public override RapidAssessment AssessmentType => RapidAssessment.Eaws;

        public EawsStatisticResult(System.Collections.Generic.HashSet<FrameRange> ranges) : base(ranges) { }

        public override void GenerateResults(AbstractAssessmentScore[] assessments) {
            var basicEAWS      = new EawsPostureEffect();
            // One accumulator and one result slot per BasicEawsPosture value. The casts from index
            // to enum assume the enum values run from 0 to Count-1.
            var basicEAWSExt   = new EawsAsymmetricEffect[EnumExtension.Count<BasicEawsPosture>()];
            EawsPostureStats   = new BasicEawsPostureData[EnumExtension.Count<BasicEawsPosture>()];

            for (var i = 0; i < EnumExtension.Count<BasicEawsPosture>(); i++) {
                basicEAWSExt[i]   = new EawsAsymmetricEffect();
                EawsPostureStats[i] = new BasicEawsPostureData((BasicEawsPosture)i);
            }

            foreach (var assessment in GetRangesScores<BasicAssessmentScore>(assessments)) {
                // Slot 0 holds the basic posture index, and slots 6, 7 and 8 hold the rotation,
                // bending and reach intensities credited to that posture.
                var         basicPostureIndex = assessment.MiddleSideTab[0];
                basicEAWS.SetBasicPostureScore((BasicEawsPosture)basicPostureIndex, false);
                basicEAWSExt[basicPostureIndex].AddTrunkRotationIntensity(assessment.MiddleSideTab[6]);
                basicEAWSExt[basicPostureIndex].AddTrunkBendingIntensity(assessment.MiddleSideTab[7]);
                basicEAWSExt[basicPostureIndex].AddReachingIntensity(assessment.MiddleSideTab[8]);
            }

            for (var i = 0; i < EnumExtension.Count<BasicEawsPosture>(); i++) {
                var basicEawsPostureData = EawsPostureStats[i];
                if (basicEAWS.BasicPostureFrameCount[i] > 0) {
                    // fill eaws stats array

                    basicEawsPostureData.Posture           = (BasicEawsPosture)i;
                    basicEawsPostureData.BasicPostureEffect  = basicEAWS.GetPostureEffect((BasicEawsPosture)i);
                    basicEawsPostureData.TrunkRotEffect      = basicEAWSExt[i].GetTrunkRotationEffect();
                    basicEawsPostureData.TrunkRotIntensity   = basicEAWSExt[i].GetTrunkRotationIntensity();
                    basicEawsPostureData.BendingEffect       = basicEAWSExt[i].GetTrunkBendingEffect();
                    basicEawsPostureData.BendingIntensity    = basicEAWSExt[i].GetTrunkBendingIntensity();
                    basicEawsPostureData.FarReachEffect      = basicEAWSExt[i].GetReachingEffect();
                    basicEawsPostureData.FarReachIntensity   = basicEAWSExt[i].GetFarReachIntensity();
                    // A posture's total is its basic effect plus its three asymmetric effects,
                    // e.g. 2 + (1 + 3 + 0) = 6.
                    basicEawsPostureData.AsymmetricEffect = basicEawsPostureData.TrunkRotEffect + basicEawsPostureData.BendingEffect + basicEawsPostureData.FarReachEffect;
                    basicEawsPostureData.BasicPosture     = basicEawsPostureData.BasicPostureEffect + basicEawsPostureData.AsymmetricEffect;
                    basicEawsPostureData.BasicPosturePercent = basicEAWS.GetPostureRatio((BasicEawsPosture)i) * 100f;
                } else {
                    basicEawsPostureData.Clear();
                }
            }
            var basicPostureEAWScoreSum    = EawsPostureStats.Sum((eps) => eps.BasicPostureEffect);
            // The cap applies to the sum over all postures, not to each posture, so the
            // per-posture AsymmetricEffect values can add up to more than what reaches MeanScore.
            var asymmetricEAWScoreSum   = Math.Min(EawsPostureStats.Sum((eps) => eps.AsymmetricEffect), EawsAsymmetricEffect.ASYMMETRIC_MAX);

            MeanScore = Convert.ToInt32(basicPostureEAWScoreSum + asymmetricEAWScoreSum);
        }
    }
}
