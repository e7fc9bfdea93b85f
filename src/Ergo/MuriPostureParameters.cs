/*
 * Holds the per-frame inputs for Muri as public fields. Trunk, forearm and knee angles and
 * shoulder and hand heights come from the raw posture data. Handled weight and grip quality come
 * from the label parameters. Each overload fills only its own group, so Muri calls both before
 * scoring.
 */
using CYTATOR.Syverio.Labeling;

namespace CYTATOR.Syverio.Ergo
{
	public class MuriPostureParameters
	{
		public float TrunkFlexionExtensionDegree;
		public float TrunkAxialRotationDegree;
		public float TrunkLateralBendingDegree;
		public float LeftForearmPronosupinationDegree;
		public float RightForearmPronosupinationDegree;
		public float LeftKneeDegree;
		public float RightKneeDegree;
		public float NeckAltitude;
		public float LeftHandAltitude;
		public float RightHandAltitude;
		public float LeftShoulderAltitude;
		public float RightShoulderAltitude;

		public float LiftWeight;
		public LoadGripQuality LiftQuality;

		
		public void UpdateAssessmentParameters(RawPostureParameters rawData)
		{
			TrunkFlexionExtensionDegree = rawData.TrunkFlexionExtension;
			TrunkAxialRotationDegree = rawData.TrunkAxialRotation;
			TrunkLateralBendingDegree = rawData.TrunkLateralBending;
			LeftForearmPronosupinationDegree = rawData.LeftForearmPronosupination;
			RightForearmPronosupinationDegree = rawData.RightForearmPronosupination;
			// The knee angles are taken from the lower-leg forward flexion values.
			LeftKneeDegree = rawData.LeftLowerLegForwardFlexion;
			RightKneeDegree = rawData.RightLowerLegForwardFlexion;
			LeftShoulderAltitude = rawData.LeftShoulderAltitude;
			RightShoulderAltitude = rawData.RightShoulderAltitude;
			LeftHandAltitude = rawData.LeftHandAltitude;
			RightHandAltitude = rawData.RightHandAltitude;
		}

		public void UpdateAssessmentParameters(LabelParameters labelParameters)
		{
			LiftWeight = labelParameters.GetMeasure<float>(AssessmentMeasure.WeightHandled);
			// Grip quality is read from the NIOSH grip measure and cast to LoadGripQuality, to
			// which Muri adds one for its rating.
			LiftQuality = (LoadGripQuality) labelParameters.GetMeasure<int>(AssessmentMeasure.NioshGripQuality);
		}
	}
}
