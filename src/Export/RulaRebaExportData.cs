/*
 * Holds one frame of RULA/REBA scores as 44 int fields, which SetData fills from four score arrays
 * of an assessment score. Each field is read at a position given by an enum value cast to int,
 * using the inherited GetResult. The same object feeds the XML exports, which serialize it as a
 * frame, and the Rula single-frame spreadsheet, whose columns come from
 * RulaRebaExcelExporterHelper. A new field needs matching header and data calls there before it
 * appears in Excel.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class RulaRebaExportData : AbstractExportData
    {
        /// <summary>
        /// Combined results from the result array, indexed by RapidScore.
        /// </summary>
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

        /// <summary>
        /// Values from the middle array, indexed by RapidMiddle; field names do not always follow
        /// the enum names, e.g. NeckTwistScore reads NeckAxialRotation and LegsMiddleScore reads
        /// Legs.
        /// </summary>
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

        /// <summary>
        /// Right-side values from the right-side array, indexed by RapidSide.
        /// </summary>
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

        /// <summary>
        /// Left-side values, read with the same RapidSide indexes as the right side but from the
        /// left-side array.
        /// </summary>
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

        public override void SetData(float timeStamp, RawPostureParameters postureParameters,
            AbstractAssessmentScore assessmentScore, string activityName = "")
        {
            // The base call handles the shared parameters before the score arrays are read.
            base.SetData(timeStamp, postureParameters, assessmentScore, activityName);
            // postureParameters and activityName are used only by the base call; every field of
            // this class comes from assessmentScore.
            var resultArray = assessmentScore.GetScoreArray(RapidResultArray.ResultArray);
            LeftScore = GetResult(resultArray, (int)RapidScore.Left);
            RightScore = GetResult(resultArray, (int)RapidScore.Right);
            LeftUpperArmScore = GetResult(resultArray, (int)RapidScore.LeftUpperArm);
            RightUpperArmScore = GetResult(resultArray, (int)RapidScore.RightUpperArm);
            LeftLowerArmScore = GetResult(resultArray, (int)RapidScore.LeftLowerArm);
            RightLowerArmScore = GetResult(resultArray, (int)RapidScore.RightLowerArm);
            LeftWristScore = GetResult(resultArray, (int)RapidScore.LeftWrist);
            RightWristScore = GetResult(resultArray, (int)RapidScore.RightWrist);
            HeadScore = GetResult(resultArray, (int)RapidScore.Head);
            TrunkScore = GetResult(resultArray, (int)RapidScore.Trunk);
            LegsScore = GetResult(resultArray, (int)RapidScore.Legs);

            // Four arrays are read by key, and each block uses its own enum for positions, so a
            // RapidScore index is never used on the middle array.
            var middleArray = assessmentScore.GetScoreArray(RapidResultArray.MiddleArray);
            NeckFlexionScore = GetResult(middleArray, (int)RapidMiddle.Neck);
            NeckTwistScore = GetResult(middleArray, (int)RapidMiddle.NeckAxialRotation);
            NeckBendingScore = GetResult(middleArray, (int)RapidMiddle.NeckBending);
            TrunkFlexionScore = GetResult(middleArray, (int)RapidMiddle.Trunk);
            SeatScore = GetResult(middleArray, (int)RapidMiddle.Seat);
            TrunkTwistScore = GetResult(middleArray, (int)RapidMiddle.TrunkAxialRotation);
            TrunkBendingScore = GetResult(middleArray, (int)RapidMiddle.TrunkBending);
            LegsMiddleScore = GetResult(middleArray, (int)RapidMiddle.Legs);
            MuscleScore = GetResult(middleArray, (int)RapidMiddle.Muscle);
            ForceScore = GetResult(middleArray, (int)RapidMiddle.Force);
            LegsBendScore = GetResult(middleArray, (int)RapidMiddle.LegsBend);

            var leftArray = assessmentScore.GetScoreArray(RapidResultArray.LeftSideArray);
            // UpperArmFlexion and LowerArmFlexion read the UpperArm and LowerArm entries, and
            // WristFlexion reads Wrist.
            LeftUpperArmFlexionScore = GetResult(leftArray, (int)RapidSide.UpperArm);
            LeftShoulderScore = GetResult(leftArray, (int)RapidSide.Shoulder);
            LeftAbductionScore = GetResult(leftArray, (int)RapidSide.Abduction);
            LeftSupportedArmScore = GetResult(leftArray, (int)RapidSide.SupportedArm);
            LeftLowerArmFlexionScore = GetResult(leftArray, (int)RapidSide.LowerArm);
            LeftMiddleLineScore = GetResult(leftArray, (int)RapidSide.MiddleLine);
            LeftWristFlexionScore = GetResult(leftArray, (int)RapidSide.Wrist);
            // WristBent reads WristDeviation and WristTwist reads ForearmPronoSupination.
            LeftWristBentScore = GetResult(leftArray, (int)RapidSide.WristDeviation);
            LeftWristTwistScore = GetResult(leftArray, (int)RapidSide.ForearmPronoSupination);
            LeftMuscleScore = GetResult(leftArray, (int)RapidSide.Muscle);
            LeftForceScore = GetResult(leftArray, (int)RapidSide.Force);

            var rightArray = assessmentScore.GetScoreArray(RapidResultArray.RightSideArray);
            RightUpperArmFlexionScore = GetResult(rightArray, (int)RapidSide.UpperArm);
            RightShoulderScore = GetResult(rightArray, (int)RapidSide.Shoulder);
            RightAbductionScore = GetResult(rightArray, (int)RapidSide.Abduction);
            RightSupportedArmScore = GetResult(rightArray, (int)RapidSide.SupportedArm);
            RightLowerArmFlexionScore = GetResult(rightArray, (int)RapidSide.LowerArm);
            RightMiddleLineScore = GetResult(rightArray, (int)RapidSide.MiddleLine);
            RightWristFlexionScore = GetResult(rightArray, (int)RapidSide.Wrist);
            RightWristBentScore = GetResult(rightArray, (int)RapidSide.WristDeviation);
            RightWristTwistScore = GetResult(rightArray, (int)RapidSide.ForearmPronoSupination);
            RightMuscleScore = GetResult(rightArray, (int)RapidSide.Muscle);
            RightForceScore = GetResult(rightArray, (int)RapidSide.Force);
        }
    }
}
