/*
 * Contracts for UI components that manage time ranges. A manager holds range components and
 * inserts, moves and removes them. The line variant also exposes its range line.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    /// <summary>
    /// The constraints bind the line type to AbstractRangeLine and the component type to
    /// AbstractRangeComponent, which it shares with the manager contract it extends.
    /// </summary>
    public interface IRangeLineGui<TRangeLine, TRangeGui> : IRangeManagerGui<TRangeGui>
    where TRangeLine : AbstractRangeLine
    where TRangeGui : AbstractRangeComponent
    {
        TRangeLine RangeLine { get; }
    }

    public interface IRangeManagerGui<TRangeGui>
    where TRangeGui : AbstractRangeComponent
    {
        TRangeGui[] RangesComponents { get; }
        void InsertRange(TRangeGui rangeGui);
        TimeRange InitiateMoveRange(TRangeGui rangeGui);
        void MoveRange(TRangeGui rangeGui);
        void RemoveRange(TRangeGui rangeGui);
    }
}
