using System;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Combines the REBA body-part scores through the published tables (Hignett and McAtamney,
    /// 2000) into one final score per side. Table A scores trunk, neck and legs, table B the arm
    /// of one side, and table C combines both before the activity score is added.
    /// </summary>
    /// <remarks>
    /// Inputs are clamped to the table ranges when the score is computed, so out-of-range values
    /// can never index outside a table; the properties themselves keep what was set.
    /// </remarks>
    public class RebaCompute : AbstractAssessmentCompute
    {
        #region Tables

        /// <summary>
        /// Table A. Rows are trunk (1-5); columns are neck (1-3) by legs (1-4), flattened with
        /// Subrow(4, neck, legs).
        /// </summary>
        private static readonly int[,] m_TableA =
        {
            { 1, 2, 3, 4, 1, 2, 3, 4, 3, 3, 5, 6 },
            { 2, 3, 4, 5, 3, 4, 5, 6, 4, 5, 6, 7 },
            { 2, 4, 5, 6, 4, 5, 6, 7, 5, 6, 7, 8 },
            { 3, 5, 6, 7, 5, 6, 7, 8, 6, 7, 8, 9 },
            { 4, 6, 7, 8, 6, 7, 8, 9, 7, 8, 9, 9 }
        };

        /// <summary>
        /// Table B. Rows are upper arm (1-6); columns are lower arm (1-2) by wrist (1-3),
        /// flattened with Subrow(3, lower, wrist).
        /// </summary>
        private static readonly int[,] m_TableB =
        {
            { 1, 2, 2, 1, 2, 3 },
            { 1, 2, 3, 2, 3, 4 },
            { 3, 4, 5, 4, 5, 5 },
            { 4, 5, 5, 5, 6, 7 },
            { 6, 7, 8, 7, 8, 8 },
            { 7, 8, 8, 8, 9, 9 }
        };

        /// <summary>
        /// Table C. Rows are score A (1-12); columns are score B (1-12).
        /// </summary>
        private static readonly int[,] m_TableC =
        {
            { 1, 1, 1, 2, 3, 3, 4, 5, 6, 7, 7, 7 },
            { 1, 2, 2, 3, 4, 4, 5, 6, 6, 7, 7, 8 },
            { 2, 3, 3, 3, 4, 5, 6, 7, 7, 8, 8, 8 },
            { 3, 4, 4, 4, 5, 6, 7, 8, 8, 9, 9, 9 },
            { 4, 4, 4, 5, 6, 7, 8, 8, 9, 9, 9, 9 },
            { 6, 6, 6, 7, 8, 8, 9, 9, 10, 10, 10, 10 },
            { 7, 7, 7, 8, 9, 9, 9, 10, 10, 11, 11, 11 },
            { 8, 8, 8, 9, 10, 10, 10, 10, 10, 11, 11, 11 },
            { 9, 9, 9, 10, 10, 10, 11, 11, 11, 12, 12, 12 },
            { 10, 10, 10, 11, 11, 11, 11, 12, 12, 12, 12, 12 },
            { 11, 11, 11, 11, 12, 12, 12, 12, 12, 12, 12, 12 },
            { 12, 12, 12, 12, 12, 12, 12, 12, 12, 12, 12, 12 }
        };

        #endregion

        #region PublicAttributes

        /// <summary>Left upper arm score, 1 to 6.</summary>
        public int LeftUpperArm { get; set; } = 1;

        /// <summary>Right upper arm score, 1 to 6.</summary>
        public int RightUpperArm { get; set; } = 1;

        /// <summary>Left lower arm score, 1 to 2.</summary>
        public int LeftLowerArm { get; set; } = 1;

        /// <summary>Right lower arm score, 1 to 2.</summary>
        public int RightLowerArm { get; set; } = 1;

        /// <summary>Left wrist score, 1 to 3.</summary>
        public int LeftWrist { get; set; } = 1;

        /// <summary>Right wrist score, 1 to 3.</summary>
        public int RightWrist { get; set; } = 1;

        /// <summary>Neck score, 1 to 3.</summary>
        public int NeckScore { get; set; } = 1;

        /// <summary>Trunk score, 1 to 5.</summary>
        public int TrunkScore { get; set; } = 1;

        /// <summary>Legs score including the knee flexion addition, 1 to 4.</summary>
        public int LegsScore { get; set; } = 1;

        /// <summary>Left hand coupling score, 0 (good) to 3 (unacceptable).</summary>
        public int LeftCouplingScore { get; set; }

        /// <summary>Right hand coupling score, 0 to 3.</summary>
        public int RightCouplingScore { get; set; }

        /// <summary>Force or load score, shock included, 0 to 3.</summary>
        public int ForceLoad { get; set; }

        /// <summary>Activity score, 0 to 3.</summary>
        public int ActivityScore { get; set; }

        /// <summary>Final REBA score of the left side, 1 to 15, set by UpdateRebaScore.</summary>
        public int LeftRebaScore { get; private set; } = 1;

        /// <summary>Final REBA score of the right side, 1 to 15, set by UpdateRebaScore.</summary>
        public int RightRebaScore { get; private set; } = 1;

        #endregion

        #region PublicMethods

        /// <summary>
        /// Computes LeftRebaScore and RightRebaScore from the current inputs. Score A (trunk,
        /// neck, legs and force/load) is shared by both sides.
        /// </summary>
        public void UpdateRebaScore()
        {
            int scoreA = m_TableA[Math.Clamp(TrunkScore, 1, 5) - 1, Subrow(4, Math.Clamp(NeckScore, 1, 3), Math.Clamp(LegsScore, 1, 4))];
            scoreA += Math.Clamp(ForceLoad, 0, 3);

            int leftB = ScoreB(LeftUpperArm, LeftLowerArm, LeftWrist, LeftCouplingScore);
            int rightB = ScoreB(RightUpperArm, RightLowerArm, RightWrist, RightCouplingScore);

            int activity = Math.Clamp(ActivityScore, 0, 3);
            LeftRebaScore = ScoreC(scoreA, leftB) + activity;
            RightRebaScore = ScoreC(scoreA, rightB) + activity;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Table B lookup plus the coupling score of one side.
        /// </summary>
        private int ScoreB(int upperArm, int lowerArm, int wrist, int coupling)
        {
            int column = Subrow(3, Math.Clamp(lowerArm, 1, 2), Math.Clamp(wrist, 1, 3));
            return m_TableB[Math.Clamp(upperArm, 1, 6) - 1, column] + Math.Clamp(coupling, 0, 3);
        }

        /// <summary>
        /// Table C lookup, with both scores capped at 12.
        /// </summary>
        private static int ScoreC(int scoreA, int scoreB)
        {
            return m_TableC[Math.Clamp(scoreA, 1, 12) - 1, Math.Clamp(scoreB, 1, 12) - 1];
        }

        #endregion
    }
}
