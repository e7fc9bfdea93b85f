using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    /// <summary>
    /// Flattened Rula/Reba scores for one frame, as public fields so both the spreadsheet helper
    /// and XML serialization can read them.
    /// </summary>
    public class RulaRebaExportData : AbstractExportData
    {
        public int LeftScore;
        public int RightScore;
        public int LeftUpperArmScore;
        public int RightUpperArmScore;
        public int LeftLowerArmScore;
        public int RightLowerArmScore;
        public int LeftWristScore;
        public int RightWristScore;
        public int HeadScore;
        public int TrunkScore;
        public int LegsScore;

        public int NeckFlexionScore;
        public int NeckTwistScore;
        public int NeckBendingScore;
        public int TrunkFlexionScore;
        public int SeatScore;
        public int TrunkTwistScore;
        public int TrunkBendingScore;
        public int LegsMiddleScore;
        public int MuscleScore;
        public int ForceScore;
        public int LegsBendScore;

        public int RightUpperArmFlexionScore;
        public int RightShoulderScore;
        public int RightAbductionScore;
        public int RightSupportedArmScore;
        public int RightLowerArmFlexionScore;
        public int RightMiddleLineScore;
        public int RightWristFlexionScore;
        public int RightWristBentScore;
        public int RightWristTwistScore;
        public int RightMuscleScore;
        public int RightForceScore;

        public int LeftUpperArmFlexionScore;
        public int LeftShoulderScore;
        public int LeftAbductionScore;
        public int LeftSupportedArmScore;
        public int LeftLowerArmFlexionScore;
        public int LeftMiddleLineScore;
        public int LeftWristFlexionScore;
        public int LeftWristBentScore;
        public int LeftWristTwistScore;
        public int LeftMuscleScore;
        public int LeftForceScore;

        /// <summary>
        /// Copies four score arrays of the assessment into named fields; each field is bound to a
        /// fixed array index, so reordering an array silently mislabels the exported values.
        /// </summary>
        public override void SetData(float timeStamp, RawPostureParameters postureParameters,
            AbstractAssessmentScore assessmentScore, string activityName = "")
        {
            base.SetData(timeStamp, postureParameters, assessmentScore, activityName);
            // Result array: index 0 left score, 1 right score, up to 10 legs score.
            var resultArray = assessmentScore.GetScoreArray(RapidResultArray.ResultArray);
            LeftScore = GetResult(resultArray, 0);
            RightScore = GetResult(resultArray, 1);
            LeftUpperArmScore = GetResult(resultArray, 2);
            RightUpperArmScore = GetResult(resultArray, 3);
            LeftLowerArmScore = GetResult(resultArray, 4);
            RightLowerArmScore = GetResult(resultArray, 5);
            LeftWristScore = GetResult(resultArray, 6);
            RightWristScore = GetResult(resultArray, 7);
            HeadScore = GetResult(resultArray, 8);
            TrunkScore = GetResult(resultArray, 9);
            LegsScore = GetResult(resultArray, 10);

            // Middle array holds neck, trunk, seat, legs, muscle and force parts at indexes 0 to
            // 10.
            var middleArray = assessmentScore.GetScoreArray(RapidResultArray.MiddleArray);
            NeckFlexionScore = GetResult(middleArray, 0);
            NeckTwistScore = GetResult(middleArray, 1);
            NeckBendingScore = GetResult(middleArray, 2);
            TrunkFlexionScore = GetResult(middleArray, 3);
            SeatScore = GetResult(middleArray, 4);
            TrunkTwistScore = GetResult(middleArray, 5);
            TrunkBendingScore = GetResult(middleArray, 6);
            LegsMiddleScore = GetResult(middleArray, 7);
            MuscleScore = GetResult(middleArray, 8);
            ForceScore = GetResult(middleArray, 9);
            LegsBendScore = GetResult(middleArray, 10);

            // Left and right side arrays share one index layout, so index 6 is wrist flexion on
            // either side.
            var leftArray = assessmentScore.GetScoreArray(RapidResultArray.LeftSideArray);
            LeftUpperArmFlexionScore = GetResult(leftArray, 0);
            LeftShoulderScore = GetResult(leftArray, 1);
            LeftAbductionScore = GetResult(leftArray, 2);
            LeftSupportedArmScore = GetResult(leftArray, 3);
            LeftLowerArmFlexionScore = GetResult(leftArray, 4);
            LeftMiddleLineScore = GetResult(leftArray, 5);
            LeftWristFlexionScore = GetResult(leftArray, 6);
            LeftWristBentScore = GetResult(leftArray, 7);
            LeftWristTwistScore = GetResult(leftArray, 8);
            LeftMuscleScore = GetResult(leftArray, 9);
            LeftForceScore = GetResult(leftArray, 10);

            var rightArray = assessmentScore.GetScoreArray(RapidResultArray.RightSideArray);
            RightUpperArmFlexionScore = GetResult(rightArray, 0);
            RightShoulderScore = GetResult(rightArray, 1);
            RightAbductionScore = GetResult(rightArray, 2);
            RightSupportedArmScore = GetResult(rightArray, 3);
            RightLowerArmFlexionScore = GetResult(rightArray, 4);
            RightMiddleLineScore = GetResult(rightArray, 5);
            RightWristFlexionScore = GetResult(rightArray, 6);
            RightWristBentScore = GetResult(rightArray, 7);
            RightWristTwistScore = GetResult(rightArray, 8);
            RightMuscleScore = GetResult(rightArray, 9);
            RightForceScore = GetResult(rightArray, 10);
        }
    }
}
