/*
 * Carries the left-hand and right-hand reach-zone criticalities of one frame.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Ergo.ReachZones;

namespace CYTATOR.Syverio.Export
{
    public class ReachZonesExportData : AbstractExportData
    {
        public int LeftHandScore;
        public int RightHandScore;

        public override void SetData(float timeStamp, RawPostureParameters postureParameters, AbstractAssessmentScore assessmentScore, string activityName = "")
        {
            base.SetData(timeStamp, postureParameters, assessmentScore, activityName);
            
            // The score must be a ReachZonesAssessmentScore; any other type throws
            // InvalidCastException here.
            var reachZonesAssessmentScore = (ReachZonesAssessmentScore)assessmentScore;
            LeftHandScore = reachZonesAssessmentScore.LeftHandCriticality;
            RightHandScore = reachZonesAssessmentScore.RightHandCriticality;
        }
    }
}
