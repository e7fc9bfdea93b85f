/*
 * Measures how much of the reviewed time each hand spends at each reach criticality level. Frames
 * are tallied per level for each hand, and the tallies are then replaced by rounded percentages of
 * ReviewedFrames, which the two getters read by level.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Ergo.ReachZones;
using CYTATOR.Syverio.Maths;
using UnityEngine.Assertions;

namespace CYTATOR.Syverio.Statistics {
    public class ReachZonesStatisticResult : AbstractStatisticResult {
        public override RapidAssessment AssessmentType => RapidAssessment.ReachZones;

        public ReachZonesStatisticResult(HashSet<FrameRange> ranges) : base(ranges) {
            // The arrays are sized here so the getters return 0, rather than throw, before
            // GenerateResults has run.
            var enumCount       = EnumExtension.Count<ErgonomicsCriticality>();
            m_LeftHandExpositions  = new int[enumCount];
            m_RightHandExpositions = new int[enumCount];
        }

        public override void GenerateResults(AbstractAssessmentScore[] assessmentScores) {
            // Fresh count arrays on each call keep results from accumulating across calls.
            var leftHandExpositions  = new int[m_LeftHandExpositions.Length];
            var rightHandExpositions = new int[m_RightHandExpositions.Length];

            foreach (var score in GetRangesScores<ReachZonesAssessmentScore>(assessmentScores)) {
                // Criticality values index the counters directly, so they must lie between 0 and
                // the ErgonomicsCriticality count minus one.
                leftHandExpositions[score.LeftHandCriticality]++;
                rightHandExpositions[score.RightHandCriticality]++;
            }

            m_LeftHandExpositions  = MathMisc.ComputeRoundedPercentages(leftHandExpositions , ReviewedFrames);
            m_RightHandExpositions = MathMisc.ComputeRoundedPercentages(rightHandExpositions, ReviewedFrames);
        }

        public int GetLeftHandExposition(ErgonomicsCriticality criticality) {
            return m_LeftHandExpositions[(int) criticality];
        }

        public int GetRightHandExposition(ErgonomicsCriticality criticality) {
            return m_RightHandExpositions[(int) criticality];
        }

        private int[] m_LeftHandExpositions;
        private int[] m_RightHandExpositions;
    }
}
