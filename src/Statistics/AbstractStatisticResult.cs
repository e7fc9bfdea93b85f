/*
 * Base for per-assessment statistics over chosen frame spans. A subclass is built from a set of
 * inclusive FrameRange spans. GenerateResults is then called with the whole per-frame score array,
 * and GetRangesScores walks only the frames inside those spans so the subclass can tally them into
 * its own scores. ReviewedFrames is the total span length, fixed at construction, and it is the
 * divisor for averages and percentages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Statistics {
    /// <summary>
    /// Inclusive frame span. Ordering compares Begin only, so two spans with the same Begin but
    /// different End compare as 0 while Equals still tells them apart.
    /// </summary>
    public struct FrameRange : IComparable<FrameRange>, IEquatable<FrameRange> {
        public readonly int Begin;
        public readonly int End;

        /// <summary>
        /// Inclusive count: Begin 10 and End 14 give 5 frames.
        /// </summary>
        public int Range { get { return End - Begin + 1; } }

        public FrameRange(int begin, int end) {
            Begin = begin;
            End = end;
        }

        public bool Equals(FrameRange frameRange) {
            return Begin == frameRange.Begin && End == frameRange.End;
        }

        public override bool Equals(object obj) {
            if (obj is FrameRange) {
                FrameRange f = (FrameRange)obj;
                return Equals(f);
            }

            return false;
        }

        public override int GetHashCode() {
            return (Begin, End).GetHashCode();
        }

        public int CompareTo(FrameRange other) {
            return Begin.CompareTo(other.Begin);
        }
    };

    public abstract class AbstractStatisticResult {
        public readonly HashSet<FrameRange> Ranges;

        public int MeanScore { get; protected set; }
        public int LeftMeanScore { get; protected set; }

        public int RightMeanScore { get; protected set; }

        public readonly int ReviewedFrames;

        public abstract RapidAssessment AssessmentType { get; }

        public abstract void GenerateResults(AbstractAssessmentScore[] assessmentScores);

        protected AbstractStatisticResult(HashSet<FrameRange> ranges) {
            // Overlapping spans are not merged, so a frame shared by two spans is counted once per
            // span.
            ReviewedFrames = ranges.Sum((range) => range.Range);
            Ranges = ranges;
        }

        /// <summary>
        /// The cast fails unless the runtime array holds the requested score type. Span bounds are
        /// used directly as array indices, and spans come out in set order, not sorted by Begin.
        /// </summary>
        protected IEnumerable<AssessmentScore> GetRangesScores<AssessmentScore>(AbstractAssessmentScore[] abstractAssessmentScores) where AssessmentScore : AbstractAssessmentScore {
            var concreteAssesmentScores = (AssessmentScore[])abstractAssessmentScores;
            foreach (var range in Ranges) {
                for (var frame = range.Begin; frame <= range.End; frame++) {
                    yield return concreteAssesmentScores[frame];
                }
            }
        }

        public IEnumerable<FrameRange> SortRanges() {
            return Ranges.OrderBy((range) => range);
        }
    }
}
