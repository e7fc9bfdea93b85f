/*
 * Result type for no assessment. GenerateResults ignores its input, so every score stays 0 and
 * only ReviewedFrames is set.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Statistics {
    public class NoneStatisticResult : AbstractStatisticResult {
        public override RapidAssessment AssessmentType => RapidAssessment.None;

        public NoneStatisticResult(System.Collections.Generic.HashSet<FrameRange> ranges) : base(ranges) {}

        public override void GenerateResults(AbstractAssessmentScore[] assessmentScores) { }
    }
}
