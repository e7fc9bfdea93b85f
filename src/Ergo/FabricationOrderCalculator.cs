/*
 * Counts, over the frames of one fabrication order, how often each shoulders, trunk, load port and
 * posture class occurs. It then turns the resulting proportions into four criticality ratings.
 * UpdateOccurrence adds one frame from an ErgoSquareAssessmentScore. ComputeResults divides each
 * count by the frame total and applies fixed thresholds. Reset clears all counts between orders,
 * and the arrays keep the size they were given in the constructor.
 */
using System;
using System.Runtime.CompilerServices;

namespace CYTATOR.Syverio.Ergo
{
	public class FabricationOrderCalculator
	{
		private const int SHOULDERS_SITUATIONS = 4;
		private const int TRUNK_SITUATIONS = 3;
		private const int LOAD_PORT_SITUATIONS = 4;

		private int m_FrameNumber;

		private readonly int[] m_ShouldersOccurrences;

		private readonly int[] m_TrunkOccurrences;

		private readonly int[] m_LoadPortOccurrences;

		/// <summary>
		/// Holds one slot per ErgoSquarePosture value.
		/// </summary>
		private readonly int[] m_PosturesOccurrences;

		public FabricationOrderCalculator()
		{
			m_ShouldersOccurrences = new int[SHOULDERS_SITUATIONS];
			m_TrunkOccurrences = new int[TRUNK_SITUATIONS];
			m_LoadPortOccurrences = new int[LOAD_PORT_SITUATIONS];
			m_PosturesOccurrences = new int[EnumExtension.Count<ErgoSquarePostureParameters.ErgoSquarePosture>()];
			Reset();
		}

		public void Reset()
		{
			m_FrameNumber = 0;
			Array.Clear(m_ShouldersOccurrences, 0, m_ShouldersOccurrences.Length);
			Array.Clear(m_TrunkOccurrences, 0, m_TrunkOccurrences.Length);
			Array.Clear(m_LoadPortOccurrences, 0, m_LoadPortOccurrences.Length);
			Array.Clear(m_PosturesOccurrences, 0, m_PosturesOccurrences.Length);
		}

		public void UpdateOccurrence(ErgoSquareAssessmentScore score)
		{
			m_FrameNumber++;
			// Scores are used directly as indices, so shoulders must lie in 0 to 3, trunk in 0 to
			// 2 and load port in 0 to 3. Anything else throws IndexOutOfRangeException.
			m_ShouldersOccurrences[score.ShouldersScore]++;
			m_TrunkOccurrences[score.TrunkScore]++;
			m_LoadPortOccurrences[(int) score.LoadPortScore]++;
			m_PosturesOccurrences[(int) score.Posture]++;
		}

		public FabricationOrderScore ComputeResults()
		{
			// With no frames the ratios would divide by zero, so an all-Unconstrained score with
			// zero frames is returned instead.
			if (m_FrameNumber == 0)
				return new FabricationOrderScore(0);

			return new FabricationOrderScore(GetShouldersCriticality(), GetTrunkCriticality(), GetLoadPortCriticality(), GetKneesCriticality(), m_FrameNumber);
		}

		public void ComputeResults(FabricationOrderScore results)
		{
			if (m_FrameNumber == 0)
			{
				results.Reset();
				return;
			}
			
			results.Update(GetShouldersCriticality(), GetTrunkCriticality(), GetLoadPortCriticality(), GetKneesCriticality(), m_FrameNumber);
		}

		private ExtendedErgonomicsCriticality GetShouldersCriticality()
		{
			// Index 0 is checked first, so any frame in that class decides the result. For
			// example, 10 frames counted as {2, 6, 2, 0} give index 0 a ratio of 0.2, below 0.3,
			// so the result is Medium even though index 1 is frequent.
			var shoulderRatios = ComputeRatios(m_ShouldersOccurrences);

			if (shoulderRatios[0] != 0)
				return (IsOccasional(shoulderRatios[0])) ? ExtendedErgonomicsCriticality.High : ExtendedErgonomicsCriticality.Medium;

			if (shoulderRatios[1] != 0)
			{
				if (IsFrequent(shoulderRatios[1]))
					return ExtendedErgonomicsCriticality.High;
				if (IsOccasional(shoulderRatios[1]))
					return ExtendedErgonomicsCriticality.Medium;
				return ExtendedErgonomicsCriticality.Low;
			}


			// Index 2 matters only when indices 0 and 1 are empty, and index 3 never changes the
			// result.
			if (shoulderRatios[2] != 0)
			{
				if (!IsFrequent(shoulderRatios[2]))
					return ExtendedErgonomicsCriticality.Unconstrained;
				return ExtendedErgonomicsCriticality.Low;
			}

			return ExtendedErgonomicsCriticality.Unconstrained;
		}

		private ExtendedErgonomicsCriticality GetTrunkCriticality()
		{
			var trunkRatios = ComputeRatios(m_TrunkOccurrences);

			// Follows the same pattern as the shoulders, with three classes. At index 1, a share
			// of 0.5 or more gives Medium and anything less gives Low.
			if (trunkRatios[0] != 0)
				return (IsOccasional(trunkRatios[0])) ? ExtendedErgonomicsCriticality.High : ExtendedErgonomicsCriticality.Medium;

			if (trunkRatios[1] != 0)
			{
				if (!IsFrequent(trunkRatios[1]))
					return ExtendedErgonomicsCriticality.Low;
				return ExtendedErgonomicsCriticality.Medium;
			}

			return ExtendedErgonomicsCriticality.Unconstrained;
		}

		private ExtendedErgonomicsCriticality GetKneesCriticality()
		{
			var postureRatios = ComputeRatios(m_PosturesOccurrences);

			// Indices follow ErgoSquarePosture: 3 is Crouching, 4 is Kneeling and 6 is GoUpDown.
			// For example, kneeling in 4 of 10 frames is not frequent but is nonzero, so the
			// result is Medium.
			if (IsFrequent(postureRatios[4]) || IsFrequent(postureRatios[3]))
				return (ExtendedErgonomicsCriticality.High);

			if (IsFrequent(postureRatios[6]) || postureRatios[4] != 0 || postureRatios[3] != 0)
				return (ExtendedErgonomicsCriticality.Medium);

			if (postureRatios[6] != 0)
				return (ExtendedErgonomicsCriticality.Low);

			return (ExtendedErgonomicsCriticality.Unconstrained);
		}

		private ExtendedErgonomicsCriticality GetLoadPortCriticality()
		{
			var loadPortRatios = ComputeRatios(m_LoadPortOccurrences);

			// Higher classes win, so a single frame at index 3 gives High. Index 1 raises the
			// rating to Low only when it covers at least 30% of frames.
			if (loadPortRatios[3] > 0f)
				return (ExtendedErgonomicsCriticality.High);
			if (loadPortRatios[2] > 0f)
				return (ExtendedErgonomicsCriticality.Medium);
			if (loadPortRatios[1] > 0f)
				return (IsOccasional(loadPortRatios[1])) ? ExtendedErgonomicsCriticality.Low : ExtendedErgonomicsCriticality.Unconstrained;

			return (ExtendedErgonomicsCriticality.Unconstrained);
		}

		private float[] ComputeRatios(int[] occurrences)
		{
			// m_FrameNumber is nonzero here, because both ComputeResults overloads return early
			// when no frames were counted.
			return Array.ConvertAll(occurrences, value => (float) value / m_FrameNumber);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsVeryFrequent(float proportion)
		{
			return proportion >= .70f;
		}

		/// <summary>
		/// Thresholds are inclusive, so a proportion of exactly 0.5 counts as frequent.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsFrequent(float proportion)
		{
			return proportion >= .5f;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsOccasional(float proportion)
		{
			return proportion >= .3f;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool IsRare(float proportion)
		{
			return proportion < .10f;
		}
	}
}
