/*
 * Holds the values NioshCompute.ComputeEvaluation writes for one lift and grades a lifting index.
 */
using CYTATOR.Syverio.Labeling;


namespace CYTATOR.Syverio.Ergo
{
	public class NioshEvaluation : IAssessmentEvaluation
	{
		public float RWL;
		public float LI;

		public float FIRWL;

		public float STLI;
		public float FILI;

		public float HorizontalMultiplier;
		public float VerticalMultiplier;

		/// <summary>
		/// Below 1 is Low, below 3 is Medium, and anything else, NaN included, is High.
		/// </summary>
		public static ErgonomicsCriticality GetCriticality(float li)
		{
			if (li < 1.0f) return ErgonomicsCriticality.Low;
			if (li < 3.0f) return ErgonomicsCriticality.Medium;
			return ErgonomicsCriticality.High;
		}

		public ErgonomicsCriticality Criticality => GetCriticality(LI);
	}
}
