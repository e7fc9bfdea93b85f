using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    /// <summary>
    /// Maps the middle score array to named MURI categories by fixed position.
    /// </summary>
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

            // The array is read by index. Any index past its length yields 0.
            var muriScore = assessmentScore.GetScoreArray(RapidResultArray.MiddleArray);

            // The indices are not in field order: for example, TrunkTwist is 6 and
            // TrunkLateralBending is 1. Keep this mapping when editing.
            TrunkScore = GetResult(muriScore, 0);
            TrunkTwistScore = GetResult(muriScore, 6);
            TrunkLateralBendingScore = GetResult(muriScore, 1);
            LegsScore = GetResult(muriScore, 3);
            WristTwistScore = GetResult(muriScore, 4);
            WristAltitudeScore = GetResult(muriScore, 2);
            LiftWeightScore = GetResult(muriScore, 8);
            LiftGripScore = GetResult(muriScore, 5);
            WalkScore = GetResult(muriScore, 7);
        }
    }
}
