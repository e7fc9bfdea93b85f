/*
 * Collects the inputs an ERGO-SQUARE evaluation reads for one frame. Shoulder, trunk and neck
 * angles come from the raw posture data. Load, lifting effort and basic posture come from the
 * label parameters. The two UpdateAssessmentParameters overloads fill separate groups of
 * properties, so both must be called to get a complete set. The angles can only be set through the
 * raw-data overload, while the label-derived properties stay publicly settable.
 */
using CYTATOR.Syverio.Labeling;
using UnityEngine.Scripting;

namespace CYTATOR.Syverio.Ergo
{
	public class ErgoSquarePostureParameters
	{
		/// <summary>
		/// The numeric order matters, because FabricationOrderCalculator uses these values as array
		/// indices and reads Crouching as 3, Kneeling as 4 and GoUpDown as 6.
		/// </summary>
		public enum ErgoSquarePosture
		{
			[Translation("Standing")]		//0
			Standing,
			[Translation("Sitting")]		//1
			Sitting,
			[Translation("Sitting/Standing")]		//2
			SittingStanding,
			[Translation("Crouching")]		//3
			Crouching,
			[Translation("Kneeling")]		//4
			Kneeling,
			[Translation("Lying")]		//5
			Lying,
			[Translation("Go up / down")]		//6
			GoUpDown
		}


		public float LeftShoulderAbductionAdduction { get; private set; }

		public float RightShoulderAbductionAdduction { get; private set; }

		public float TrunkFlexionExtension { get; private set; }

		public float TrunkLateralBending { get; private set; }

		public float TrunkAxialRotation { get; private set; }

		public float NeckFlexionExtension { get; private set; }

		public float NeckLateralBending { get; private set; }

		public float NeckAxialRotation { get; private set; }

		public LoadLevel Load { get; set; }

		public bool LiftingEffort { get; set; }

		public ErgoSquarePosture Posture { get; set; }

		public void UpdateAssessmentParameters(RawPostureParameters rawPostureParameters)
		{
			LeftShoulderAbductionAdduction = rawPostureParameters.LeftShoulderAbductionAdduction;
			RightShoulderAbductionAdduction = rawPostureParameters.RightShoulderAbductionAdduction;
			TrunkFlexionExtension = rawPostureParameters.TrunkFlexionExtension;
			TrunkLateralBending = rawPostureParameters.TrunkLateralBending;
			TrunkAxialRotation = rawPostureParameters.TrunkAxialRotation;
			NeckFlexionExtension = rawPostureParameters.NeckFlexionExtension;
			NeckLateralBending = rawPostureParameters.NeckLateralBending;
			NeckAxialRotation = rawPostureParameters.NeckAxialRotation;
		}

		public void UpdateAssessmentParameters(LabelParameters labelParameters)
		{
			// Integer measures are cast straight to the enums, so the stored numbers must follow
			// the enum order.
			Load = (LoadLevel) labelParameters.GetMeasure<int>(AssessmentMeasure.TrunkLoad);
			LiftingEffort = labelParameters.GetMeasure<bool>(AssessmentMeasure.LifingEffort);
			Posture = (ErgoSquarePosture) labelParameters.GetMeasure<int>(AssessmentMeasure.BasicPostureDetection);
		}
	}
}
