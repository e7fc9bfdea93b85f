/*
 * Turns per-frame MURI scores into a risk level per criterion. ComputeOccurrences counts how many
 * reviewed frames had each score for each criterion. ComputeScoreExposition then turns those
 * counts into rounded percentages in SubScoreExposition and a level in CriteriaResult, so it must
 * run second because it reads the counters the first step fills. MeanScore is the sum of the
 * criterion levels.
 */
using System.Linq;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Maths;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics {
    public class MuriStatisticResult : AbstractStatisticResult {
        public override RapidAssessment AssessmentType => RapidAssessment.Muri;
        public int[][] SubScoreExposition { get; private set; }

        public int[] CriteriaResult { get; private set; }

        /// <summary>
        /// Minimum share of reviewed frames, as a fraction, in the worst slot (red) or the next
        /// slot (yellow) that raises a criterion's level.
        /// </summary>
        private const float RED_RATIO_LIMIT = 0.05f;
        private const float YELLOW_RATIO_LIMIT = 0.05f;

        private readonly int[][] m_CriteriaOccurrence;

        public MuriStatisticResult(System.Collections.Generic.HashSet<FrameRange> ranges) : base(ranges) {
            m_CriteriaOccurrence = new int[Muri.CriteriasLength][];
            SubScoreExposition   = new int[Muri.CriteriasLength][];
            CriteriaResult       = new int[Muri.CriteriasLength];

            for(var criteria = 0; criteria < Muri.CriteriasLength; criteria++) {
                // One slot per MURI score.
                m_CriteriaOccurrence[criteria] = new int[Muri.ScoreNumbers];
                SubScoreExposition[criteria] = new int[Muri.ScoreNumbers];
                CriteriaResult[criteria]     = 0;
            }
        }

        public override void GenerateResults(AbstractAssessmentScore[] assessments) {
            ComputeOccurrences(assessments);
            ComputeScoreExposition();
        }

        /// <summary>
        /// Compute the occurrences for each muri score for each sub-criteria
        /// </summary>
        private void ComputeOccurrences(AbstractAssessmentScore[] assessments) {
            // Counters are cleared first so that a second GenerateResults call does not add to the
            // previous counts.
            for (var criteria = 0; criteria < Muri.CriteriasLength; criteria++)
                System.Array.Clear(m_CriteriaOccurrence[criteria], 0, m_CriteriaOccurrence[criteria].Length);
            foreach (var assessment in GetRangesScores<BasicAssessmentScore>(assessments)) {
                var scoreArray = assessment.GetScoreArray(RapidResultArray.MiddleArray);
                for (var criteria = 0; criteria < Muri.CriteriasLength; criteria++)
                    m_CriteriaOccurrence[criteria][Muri.ScoreNumbers - scoreArray[criteria]]++;
            }
        }

        private void ComputeScoreExposition() {
            var exposition = new float[Muri.ScoreNumbers];
            for(var criteria = 0; criteria < Muri.CriteriasLength; criteria++) {
                for(var score = 0; score < Muri.ScoreNumbers; score++) {
                    exposition[score] = (float)m_CriteriaOccurrence[criteria][score] / ReviewedFrames;
                    SubScoreExposition[criteria][score] = Mathf.RoundToInt(exposition[score] * 100);
                }
                // E.g. 200 frames with 12 in slot 0 give 0.06, which is High. With 8 in slot 0
                // (0.04) and 10 in slot 1 (0.05), the level is Medium. Levels are stored one above
                // the enum value.
                if(exposition[0] >= RED_RATIO_LIMIT)
                    CriteriaResult[criteria] = (int)ErgonomicsCriticality.High + 1;
                else if(exposition[1] >= YELLOW_RATIO_LIMIT)
                    CriteriaResult[criteria] = (int)ErgonomicsCriticality.Medium + 1;
                else
                    CriteriaResult[criteria] = (int)ErgonomicsCriticality.Low + 1;
            }
            MeanScore = CriteriaResult.Sum();
        }
    }
}
