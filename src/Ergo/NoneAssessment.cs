/*
 * Represents the None assessment type: Compute does nothing, the score is a NoneAssessmentScore,
 * and MaxColorLevels has one entry per bone below LastBone, filled with Populate(1).
 */
namespace CYTATOR.Syverio.Ergo
{
	public class NoneAssessment : AbstractRapidAssessment
	{
		public override RapidAssessment AssessmentType => RapidAssessment.None;

		private readonly NoneAssessmentScore m_Score = new NoneAssessmentScore();

		public override AbstractAssessmentScore Score => m_Score;

		/// <summary>
		/// Holds a single criticality threshold, which is 0.
		/// </summary>
		public override int[] Criticalities { get; } = new int[1];

		public override int[] MaxColorLevels => new int[(int)ColoredBone.LastBone].Populate(1);

		public override void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters, IAssessmentAvatar assessmentAvatar)
		{
			
		}
	}
}
