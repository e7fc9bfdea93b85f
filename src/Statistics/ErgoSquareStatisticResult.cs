/*
 * Runs the ErgoSquare evaluation over the reviewed frames. Each span becomes one fabrication-order
 * score, and the lazy sequence of these feeds ComputeErgoSquareResults, which fills Results.
 * MeanScore is the worst value Results reports.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Statistics {
    public class ErgoSquareStatisticResult : AbstractStatisticResult {
        public override RapidAssessment AssessmentType => RapidAssessment.ErgoSquare;

        public ErgoSquareEvaluation Results { get; private set; }

        public ErgoSquareStatisticResult(HashSet<FrameRange> ranges) : base(ranges) {
            Results = new ErgoSquareEvaluation();
        }

        public override void GenerateResults(AbstractAssessmentScore[] assessments) {
            // The as-cast yields null when the array is not an ErgoSquareAssessmentScore array.
            var scores = assessments as ErgoSquareAssessmentScore[];
            ErgoSquare.ComputeErgoSquareResults(FabricationOrdersResultsIterator(scores), Results);
            MeanScore = (int)Results.Worst();
        }

        // Need closure, OK with enumerator
        private IEnumerable<FabricationOrderScore> FabricationOrdersResultsIterator(ErgoSquareAssessmentScore[] scores) {
            // One object is reused for every span, so each yielded value is overwritten on the
            // next step and must be consumed before advancing.
            var fabricationOrderScore = new FabricationOrderScore(0);
            foreach (var range in Ranges) {
                ErgoSquare.ComputeFabricationOrderResults(scores, range.Begin, range.End, fabricationOrderScore);
                yield return fabricationOrderScore;
            }

        }
    }
}
