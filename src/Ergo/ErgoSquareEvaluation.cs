/*
 * Holds four criticality ratings, for shoulders, trunk, load port and knees, and reports the
 * highest of them as the worst. Both constructors and Update set all four at once. Reset puts each
 * rating back to Unconstrained, and derived types override it to clear their own data as well.
 * Worst compares enum values, so a higher enum value must mean a more critical rating.
 */
using System.Linq;
using System.Runtime.CompilerServices;

namespace CYTATOR.Syverio.Ergo
{
	public class ErgoSquareEvaluation
	{
		public ExtendedErgonomicsCriticality ShouldersResult { get; private set; }
		
		public ExtendedErgonomicsCriticality TrunkResult { get; private set; }
		
		public ExtendedErgonomicsCriticality LoadPortResult { get; private set; }
		
		public ExtendedErgonomicsCriticality KneesResult { get; private set; }

		/// <summary>
		/// Reset is virtual, so a derived override runs here, before the derived constructor body.
		/// </summary>
		public ErgoSquareEvaluation()
		{
			Reset();
		}

		public ErgoSquareEvaluation(ExtendedErgonomicsCriticality shouldersResult, ExtendedErgonomicsCriticality trunkResult, ExtendedErgonomicsCriticality loadPortResult,
			ExtendedErgonomicsCriticality kneesResult)
		{
			ShouldersResult = shouldersResult;
			TrunkResult = trunkResult;
			LoadPortResult = loadPortResult;
			KneesResult = kneesResult;
		}

		public virtual void Reset()
		{
			ShouldersResult = ExtendedErgonomicsCriticality.Unconstrained;
			TrunkResult = ExtendedErgonomicsCriticality.Unconstrained;
			LoadPortResult = ExtendedErgonomicsCriticality.Unconstrained;
			KneesResult = ExtendedErgonomicsCriticality.Unconstrained;
		}
		
		public void Update(ExtendedErgonomicsCriticality shouldersResult, ExtendedErgonomicsCriticality trunkResult, ExtendedErgonomicsCriticality loadPortResult,
			ExtendedErgonomicsCriticality kneesResult)
		{
			ShouldersResult = shouldersResult;
			TrunkResult = trunkResult;
			LoadPortResult = loadPortResult;
			KneesResult = kneesResult;
		}

		/// <summary>
		/// Enumerable.Max throws InvalidOperationException on an empty array. The parameterless
		/// overload below always passes four values.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ExtendedErgonomicsCriticality Worst(params ExtendedErgonomicsCriticality[] criticalities)
		{
			return criticalities.Max();
		}

		public ExtendedErgonomicsCriticality Worst()
		{
			return Worst(ShouldersResult, TrunkResult, LoadPortResult, KneesResult);
		}

		public override string ToString()
		{
			// The four ratings print in a fixed order, for example
			// [Low,Unconstrained,Medium,High].
			return $"[{ShouldersResult},{TrunkResult},{LoadPortResult},{KneesResult}]";
		}
	}
}
