/*
 * Turns per-order body-region results into one overall criticality for each region. It keeps four
 * histograms indexed by ExtendedErgonomicsCriticality, one each for shoulders, trunk, load port
 * and knees. The expected sequence is Reset, then UpdateOccurrence once per fabrication order,
 * then either ComputeResults overload. ComputeResults converts each histogram into shares of its
 * total and applies a fixed ladder of rules, checking the highest bucket first, to choose High,
 * Medium, Low or Unconstrained.
 */
using System;
using System.Linq;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// The balance line is the horizontal line in the middle of the results band. It allows knowing
    /// when the fabrication order achieved ‘exemplary’ results; if the ratio is below the balance
    /// line, the fabrication order needs to be redesigned.
    /// </summary>
    public class BalanceLineCalculator
    {
        /// <summary>
        /// Each array has one slot per enum value, so a criticality cast to int is its bucket
        /// index. The rules read indexes 1 to 3, so the enum needs at least four members.
        /// </summary>
        public BalanceLineCalculator()
        {
            int size = EnumExtension.Count<ExtendedErgonomicsCriticality>();
            m_ShouldersOccurrences = new int[size];
            m_TrunkOccurrences = new int[size];
            m_LoadPortOccurrences = new int[size];
            m_KneesOccurrences = new int[size];
            Reset();
        }

        /// <summary>
        /// Clears the counts in place rather than reallocating. ErgoSquare keeps one static
        /// instance and calls this before each aggregation.
        /// </summary>
        public void Reset()
        {
            Array.Clear(m_ShouldersOccurrences, 0, m_ShouldersOccurrences.Length);
            Array.Clear(m_TrunkOccurrences, 0, m_TrunkOccurrences.Length);
            Array.Clear(m_LoadPortOccurrences, 0, m_LoadPortOccurrences.Length);
            Array.Clear(m_KneesOccurrences, 0, m_KneesOccurrences.Length);
        }

        public void UpdateOccurrence(FabricationOrderScore fabricationOrderResults)
        {
            // Shoulders, trunk and knees are weighted by the order's frame count. The load port
            // counts one per order. For example, an order of 120 frames with Medium shoulders adds
            // 120 to that shoulder bucket, but only 1 to its load-port bucket.
            m_ShouldersOccurrences[(int)fabricationOrderResults.ShouldersResult] += fabricationOrderResults.FrameNumber;
            m_TrunkOccurrences[(int)fabricationOrderResults.TrunkResult] += fabricationOrderResults.FrameNumber;
            ++m_LoadPortOccurrences[(int)fabricationOrderResults.LoadPortResult];
            m_KneesOccurrences[(int)fabricationOrderResults.KneesResult] += fabricationOrderResults.FrameNumber;

        }

        public ErgoSquareEvaluation ComputeResults()
        {
            return new ErgoSquareEvaluation(
                ComputeUpperLimbResult(m_ShouldersOccurrences),
                ComputeUpperLimbResult(m_TrunkOccurrences),
                ComputeLoadPortResult(m_LoadPortOccurrences),
                ComputeKneesResult(m_KneesOccurrences)
            );
        }

        /// <summary>
        /// Writes into a caller-supplied evaluation instead of allocating a new one. The trunk
        /// histogram goes through the same rule set as the shoulders.
        /// </summary>
        public void ComputeResults(ErgoSquareEvaluation results)
        {
            results.Update(
                ComputeUpperLimbResult(m_ShouldersOccurrences),
                ComputeUpperLimbResult(m_TrunkOccurrences),
                ComputeLoadPortResult(m_LoadPortOccurrences),
                ComputeKneesResult(m_KneesOccurrences)
            );
        }

        /// <summary>
        /// Each count is divided by the histogram total; counts {2,3,5,0} give {0.2,0.3,0.5,0}.
        /// With no orders since Reset, the total is 0 and every share becomes NaN (0f/0). The
        /// outcome then depends on how the FabricationOrderCalculator predicates treat NaN.
        /// </summary>
        private float[] ComputeRatios(int[] occurrences)
        {
            int total = occurrences.Sum();
            return Array.ConvertAll(occurrences, value => ((float)value) / total);
        }

        private ExtendedErgonomicsCriticality ComputeUpperLimbResult(int[] occurrences)
        {
            float[] ratios = ComputeRatios(occurrences);

            // Rules are tried in order and the first match wins, so each later test only sees
            // cases the earlier ones rejected.
            if (FabricationOrderCalculator.IsOccasional(ratios[3]))
                return ExtendedErgonomicsCriticality.High;

            if (!FabricationOrderCalculator.IsRare(ratios[3]) || FabricationOrderCalculator.IsOccasional(ratios[3] + ratios[2]))
                return ExtendedErgonomicsCriticality.Medium;

            if (FabricationOrderCalculator.IsVeryFrequent(ratios[1]))
                return ExtendedErgonomicsCriticality.Low;

            return ExtendedErgonomicsCriticality.Unconstrained;
        }

        private ExtendedErgonomicsCriticality ComputeLoadPortResult(int[] loadPortOccurrences)
        {
            float[] ratios = ComputeRatios(loadPortOccurrences);

            if (FabricationOrderCalculator.IsFrequent(ratios[3]) || (FabricationOrderCalculator.IsOccasional(ratios[3]) && ratios[2] != 0))
                return ExtendedErgonomicsCriticality.High;

            // The two halves reduce to "either bucket 3 or bucket 2 has any share", and any such
            // share gives Medium.
            if ((ratios[3] != 0) || ((ratios[3] == 0) && ratios[2] != 0))
                return ExtendedErgonomicsCriticality.Medium;

            if (FabricationOrderCalculator.IsOccasional(ratios[1]))
                return ExtendedErgonomicsCriticality.Low;

            return ExtendedErgonomicsCriticality.Unconstrained;
        }

        private ExtendedErgonomicsCriticality ComputeKneesResult(int[] kneesOccurrences)
        {
            float[] ratios = ComputeRatios(kneesOccurrences);

            if (FabricationOrderCalculator.IsFrequent(ratios[3]))
                return ExtendedErgonomicsCriticality.High;

            // Any share in bucket 3 gives Medium, and so does a bucket-2 share that is not rare
            // when bucket 3 is empty.
            if ((ratios[3] != 0) || ((ratios[3] == 0) && !FabricationOrderCalculator.IsRare(ratios[2])))
                return ExtendedErgonomicsCriticality.Medium;

            // This line is reached only when bucket 3 is 0 and bucket 2 is rare. The parenthesised
            // condition then always holds, so Low depends only on bucket 1 being occasional.
            if (FabricationOrderCalculator.IsOccasional(ratios[1]) && ((ratios[3] == 0 && FabricationOrderCalculator.IsRare(ratios[2])) || (ratios[3] + ratios[2] == 0)))
                return ExtendedErgonomicsCriticality.Low;

            return ExtendedErgonomicsCriticality.Unconstrained;
        }

        /// <summary>
        /// Index i holds frames or orders whose region result had the criticality value i.
        /// </summary>
        private readonly int[] m_ShouldersOccurrences;
        private readonly int[] m_TrunkOccurrences;
        private readonly int[] m_LoadPortOccurrences;
        private readonly int[] m_KneesOccurrences;
    }
}
