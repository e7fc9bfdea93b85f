using System;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Combines the RULA body-part scores through the published tables (McAtamney and Corlett,
    /// 1993) into one final score per side. Table A gives the wrist and arm posture score, table B
    /// the neck, trunk and legs posture score, and table C the final score from both.
    /// </summary>
    /// <remarks>
    /// Inputs are clamped to the table ranges when the score is computed, so out-of-range values
    /// can never index outside a table; the properties themselves keep what was set.
    /// </remarks>
    public class RulaCompute : AbstractAssessmentCompute
    {
        #region Tables

        /// <summary>
        /// Table A. Rows are upper arm (1-6) by lower arm (1-3), flattened with Subrow(3, upper,
        /// lower); columns are wrist (1-4) by wrist twist (1-2), flattened with Subrow(2, wrist,
        /// twist).
        /// </summary>
        private static readonly int[,] m_TableA =
        {
            { 1, 2, 2, 2, 2, 3, 3, 3 },
            { 2, 2, 2, 2, 3, 3, 3, 3 },
            { 2, 3, 3, 3, 3, 3, 4, 4 },

            { 2, 3, 3, 3, 3, 4, 4, 4 },
            { 3, 3, 3, 3, 3, 4, 4, 4 },
            { 3, 4, 4, 4, 4, 4, 5, 5 },

            { 3, 3, 4, 4, 4, 4, 5, 5 },
            { 3, 4, 4, 4, 4, 4, 5, 5 },
            { 4, 4, 4, 4, 4, 5, 5, 5 },

            { 4, 4, 4, 4, 4, 5, 5, 5 },
            { 4, 4, 4, 4, 4, 5, 5, 5 },
            { 4, 4, 4, 5, 5, 5, 6, 6 },

            { 5, 5, 5, 5, 5, 6, 6, 7 },
            { 5, 6, 6, 6, 6, 7, 7, 7 },
            { 6, 6, 6, 7, 7, 7, 7, 8 },

            { 7, 7, 7, 7, 7, 8, 8, 9 },
            { 8, 8, 8, 8, 8, 9, 9, 9 },
            { 9, 9, 9, 9, 9, 9, 9, 9 }
        };

        /// <summary>
        /// Table B. Rows are neck (1-6); columns are trunk (1-6) by legs (1-2), flattened with
        /// Subrow(2, trunk, legs).
        /// </summary>
        private static readonly int[,] m_TableB =
        {
            { 1, 3, 2, 3, 3, 4, 5, 5, 6, 6, 7, 7 },
            { 2, 3, 2, 3, 4, 5, 5, 5, 6, 7, 7, 7 },
            { 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 7 },
            { 5, 5, 5, 6, 6, 7, 7, 7, 7, 7, 8, 8 },
            { 7, 7, 7, 7, 7, 8, 8, 8, 8, 8, 8, 8 },
            { 8, 8, 8, 8, 8, 8, 8, 9, 9, 9, 9, 9 }
        };

        /// <summary>
        /// Table C. Rows are the wrist and arm score (1-8, 8 meaning 8 or more); columns are the
        /// neck, trunk and legs score (1-7, 7 meaning 7 or more).
        /// </summary>
        private static readonly int[,] m_TableC =
        {
            { 1, 2, 3, 3, 4, 5, 5 },
            { 2, 2, 3, 4, 4, 5, 5 },
            { 3, 3, 3, 4, 4, 5, 6 },
            { 3, 3, 3, 4, 5, 6, 6 },
            { 4, 4, 4, 5, 6, 7, 7 },
            { 4, 4, 5, 6, 6, 7, 7 },
            { 5, 5, 6, 6, 7, 7, 7 },
            { 5, 5, 6, 7, 7, 7, 7 }
        };

        #endregion

        #region PublicAttributes

        /// <summary>Left upper arm score, 1 to 6.</summary>
        public int LeftUpperArm { get; set; } = 1;

        /// <summary>Right upper arm score, 1 to 6.</summary>
        public int RightUpperArm { get; set; } = 1;

        /// <summary>Left lower arm score, 1 to 3.</summary>
        public int LeftLowerArm { get; set; } = 1;

        /// <summary>Right lower arm score, 1 to 3.</summary>
        public int RightLowerArm { get; set; } = 1;

        /// <summary>Left wrist score without the twist, 1 to 4.</summary>
        public int LeftWrist { get; set; } = 1;

        /// <summary>Right wrist score without the twist, 1 to 4.</summary>
        public int RightWrist { get; set; } = 1;

        /// <summary>
        /// Left wrist twist flag: 0 when the twist is within the mid range (table twist 1), 1 when
        /// it is at or near the end of range (table twist 2).
        /// </summary>
        public int LeftForearmPronosupination { get; set; }

        /// <summary>Right wrist twist flag, 0 or 1, as for the left side.</summary>
        public int RightForearmPronosupination { get; set; }

        /// <summary>Neck score, 1 to 6.</summary>
        public int NeckScore { get; set; } = 1;

        /// <summary>Trunk score, 1 to 6.</summary>
        public int TrunkScore { get; set; } = 1;

        /// <summary>Legs score: 1 when supported and balanced, 2 otherwise.</summary>
        public int LegsScore { get; set; } = 1;

        /// <summary>Left arm muscle use score, 0 or 1.</summary>
        public int LeftMuscle { get; set; }

        /// <summary>Right arm muscle use score, 0 or 1.</summary>
        public int RightMuscle { get; set; }

        /// <summary>Neck, trunk and legs muscle use score, 0 or 1.</summary>
        public int MiddleMuscle { get; set; }

        /// <summary>Left arm force or load score, 0 to 3.</summary>
        public int LeftForce { get; set; }

        /// <summary>Right arm force or load score, 0 to 3.</summary>
        public int RightForce { get; set; }

        /// <summary>Neck, trunk and legs force or load score, 0 to 3.</summary>
        public int MiddleForce { get; set; }

        /// <summary>Final RULA score of the left side, 1 to 7, set by UpdateRulaScore.</summary>
        public int LeftRulaScore { get; private set; } = 1;

        /// <summary>Final RULA score of the right side, 1 to 7, set by UpdateRulaScore.</summary>
        public int RightRulaScore { get; private set; } = 1;

        #endregion

        #region PublicMethods

        /// <summary>
        /// Computes LeftRulaScore and RightRulaScore from the current inputs. The neck, trunk and
        /// legs score is shared by both sides.
        /// </summary>
        public void UpdateRulaScore()
        {
            int neckTrunkLegs = m_TableB[Math.Clamp(NeckScore, 1, 6) - 1, Subrow(2, Math.Clamp(TrunkScore, 1, 6), Math.Clamp(LegsScore, 1, 2))];
            neckTrunkLegs += Math.Clamp(MiddleMuscle, 0, 1) + Math.Clamp(MiddleForce, 0, 3);

            int left = WristArmScore(LeftUpperArm, LeftLowerArm, LeftWrist, LeftForearmPronosupination, LeftMuscle, LeftForce);
            int right = WristArmScore(RightUpperArm, RightLowerArm, RightWrist, RightForearmPronosupination, RightMuscle, RightForce);

            LeftRulaScore = GrandScore(left, neckTrunkLegs);
            RightRulaScore = GrandScore(right, neckTrunkLegs);
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Table A lookup plus the muscle use and force scores of one side.
        /// </summary>
        private int WristArmScore(int upperArm, int lowerArm, int wrist, int twistFlag, int muscle, int force)
        {
            int row = Subrow(3, Math.Clamp(upperArm, 1, 6), Math.Clamp(lowerArm, 1, 3));
            int column = Subrow(2, Math.Clamp(wrist, 1, 4), Math.Clamp(twistFlag, 0, 1) + 1);
            return m_TableA[row, column] + Math.Clamp(muscle, 0, 1) + Math.Clamp(force, 0, 3);
        }

        /// <summary>
        /// Table C lookup, with the wrist and arm score capped at 8 and the neck, trunk and legs
        /// score capped at 7.
        /// </summary>
        private static int GrandScore(int wristArm, int neckTrunkLegs)
        {
            return m_TableC[Math.Clamp(wristArm, 1, 8) - 1, Math.Clamp(neckTrunkLegs, 1, 7) - 1];
        }

        #endregion
    }
}
