/*
 * Carries the nine MURI scores of one frame, read by slot from the assessment's middle result
 * array. A slot past the end of that array leaves its score at 0.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class MuriExportData : AbstractExportData
    {
        public int TrunkScore;

        public int TrunkTwistScore;

        public int TrunkLateralBendingScore;

        public int LegsScore;

        public int WristTwistScore;

        public int WristAltitudeScore;

        public int LiftWeightScore;

        public int LiftGripScore;

        public int WalkScore;

        public override void SetData(float timeStamp, RawPostureParameters postureParameters, AbstractAssessmentScore assessmentScore, string activityName = "")
        {
            base.SetData(timeStamp, postureParameters, assessmentScore, activityName);

            // All nine scores come from the middle result array, read with GetResult.
            var muriScore = assessmentScore.GetScoreArray(RapidResultArray.MiddleArray);

            // Each field reads the slot of its MURI score, which is not in field order.
            TrunkScore = GetResult(muriScore, (int)MuriScore.Trunk);
            TrunkTwistScore = GetResult(muriScore, (int)MuriScore.TrunkTwist);
            TrunkLateralBendingScore = GetResult(muriScore, (int)MuriScore.TrunkLateralBending);
            LegsScore = GetResult(muriScore, (int)MuriScore.Legs);
            WristTwistScore = GetResult(muriScore, (int)MuriScore.WristTwist);
            WristAltitudeScore = GetResult(muriScore, (int)MuriScore.WristAltitude);
            LiftWeightScore = GetResult(muriScore, (int)MuriScore.LiftWeight);
            LiftGripScore = GetResult(muriScore, (int)MuriScore.LiftGrip);
            WalkScore = GetResult(muriScore, (int)MuriScore.Walk);
        }
    }
}
