/*
 * Carries no data for the None assessment: it returns null instead of a score array and clones to
 * a fresh instance.
 */
namespace CYTATOR.Syverio.Ergo
{
	public class NoneAssessmentScore : AbstractAssessmentScore
	{
		public override int[] GetScoreArray(RapidResultArray array)
		{
			return null;
		}

		public override AbstractAssessmentScore Clone()
		{
			return new NoneAssessmentScore();
		}
	}
}
