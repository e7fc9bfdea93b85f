/*
 * Combines single-lift evaluations into a composite lifting index. Ranges come either from the
 * Niosh-labelled entries of a RangeConfiguration or directly from the caller. They are ordered by
 * STLI, highest first, and then accumulated using cumulative frequency multipliers read back from
 * each range's NioshCompute.
 */
using CYTATOR.Syverio.Labeling;

using System.Linq;

namespace CYTATOR.Syverio.Ergo
{
	public static class NioshMultiTask
	{
		public struct Score
		{
			public readonly float CLI;
			public readonly float HighestLiftingIndex;
			public readonly float MeanLiftingIndex;

			public readonly NioshRange[] NioshRanges;

			/// <summary>
			/// Used for zero or one task, where the composite, highest and mean all equal the given
			/// index.
			/// </summary>
			public Score(float defaultLi, NioshRange[] nioshRanges) : this(defaultLi, defaultLi, defaultLi, nioshRanges) {}

			public Score(
				float cli,
				float highestLiftingIndex,
				float meanLiftingIndex,
				NioshRange[] nioshRanges)
			{
				CLI = cli;
				HighestLiftingIndex = highestLiftingIndex;
				MeanLiftingIndex = meanLiftingIndex;
				NioshRanges = nioshRanges;
			}
		}

		/// <summary>
		/// Every range under a Niosh label must be a NioshRange, or Cast throws.
		/// </summary>
		public static Score ComputeScore(RangeConfiguration rangeConfiguration) =>
			ComputeScore(rangeConfiguration.Labels
				.Where(label => label.Assessment == Assessment.Niosh)
				.SelectMany(label => label.Ranges)
				.Cast<NioshRange>()
				.ToArray());

		public static Score ComputeScore(NioshRange[] nioshRanges)
		{
			var sortedRanges = nioshRanges.ShallowClone<NioshRange>();
			System.Array.Sort(sortedRanges, (x, y) => y.NioshEvaluation.STLI.CompareTo(x.NioshEvaluation.STLI));

			switch (sortedRanges.Length)
			{
				// No tasks score 0, and a single task scores its own LI.
				case 0 : return new Score(0, sortedRanges);
				case 1 : return new Score(sortedRanges[0].NioshEvaluation.LI, sortedRanges);

				default:
					// Tasks are taken in descending order of single-task index. The composite
					// starts from the highest one.
					var cli = sortedRanges[0].NioshEvaluation.STLI;
					// fm[n] is the product of the first n+1 frequency multipliers in sorted order,
					// and each later task adds its FILI times the growth in 1/fm. For example, FMs
					// 0.8 and 0.5 give fm=[0.8,0.4], and a second FILI of 0.6 adds
					// 0.6*(2.5-1.25)=0.75. A zero multiplier makes 1/fm infinite.
					var fm = new float[sortedRanges.Length];

					fm[0] = sortedRanges[0].NioshCompute.FrequencyMultiplier;
					for (var n = 1; n < fm.Length; ++n)
						fm[n] = fm[n - 1] * sortedRanges[n].NioshCompute.FrequencyMultiplier;

					for (var n = 1; n < sortedRanges.Length; ++n)
						cli += sortedRanges[n].NioshEvaluation.FILI * (1.0f / fm[n] - 1.0f / fm[n - 1]);

					// Highest and mean are taken from LI rather than STLI, and this score keeps
					// the caller's array in its original order.
					return new Score(
						cli,
						sortedRanges.Max(range => range.NioshEvaluation.LI),
						sortedRanges.Average(range => range.NioshEvaluation.LI),
						nioshRanges);
			}
		}
	}
}
