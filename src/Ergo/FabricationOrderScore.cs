/*
 * Extends the four-part evaluation with the number of frames it was computed from, so a
 * fabrication order's result carries its sample size. Reset also zeroes the frame count, and the
 * five-argument Update sets the ratings and the count together.
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine.Scripting;

namespace CYTATOR.Syverio.Ergo
{
	/// <summary>
	/// Result of an ERGO-SQUARE calculation series, for a given abstract task/action.
	/// </summary>
	public class FabricationOrderScore : ErgoSquareEvaluation
	{
		
		public int FrameNumber { get; private set; }

		/// <summary>
		/// The base constructor runs the overridden Reset first, which zeroes FrameNumber before it
		/// is assigned here.
		/// </summary>
		public FabricationOrderScore(int frameNumber = 0)
		{
			FrameNumber = frameNumber;
		}

		public FabricationOrderScore(ExtendedErgonomicsCriticality shouldersResult, ExtendedErgonomicsCriticality trunkResult, ExtendedErgonomicsCriticality loadPortResult,
			ExtendedErgonomicsCriticality kneesResult, int frameNumber = 0) : base(shouldersResult, trunkResult, loadPortResult, kneesResult)
		{
			FrameNumber = frameNumber;
		}
		
		public override void Reset()
		{
			base.Reset();
			FrameNumber = 0;
		}
		
		public void Update(ExtendedErgonomicsCriticality shouldersResult, ExtendedErgonomicsCriticality trunkResult, ExtendedErgonomicsCriticality loadPortResult,
			ExtendedErgonomicsCriticality kneesResult, int frameNumber)
		{
			// Resolves to the inherited four-argument Update, which sets only the ratings.
			Update(shouldersResult, trunkResult, loadPortResult, kneesResult);
			FrameNumber = frameNumber;
		}

	}
}
