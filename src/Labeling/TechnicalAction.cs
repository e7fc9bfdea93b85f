/*
 * Named, colored track whose ranges stay sorted by begin time. Its own insert does no overlap
 * check. The color is loaded from the snapshot's hex string.
 */
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    public class TechnicalAction : AbstractRangeLine
    {
        public static readonly string DEFAULT_NAME = "Unnamed action".Tr();

        public override string DefaultName => DEFAULT_NAME;
        public Color Color { get; set; }

        public TechnicalAction(string name, Color color, RangeData rangeData) : base(name, rangeData)
        {
            Color = color;
        }

        public TechnicalAction(TechnicalActionSerializable technicalActionSerializable, RangeData rangeData) : base(
            technicalActionSerializable, rangeData)
        {
            Color = technicalActionSerializable.Color.ParseHexaColor();
        }

        public override InsertResult TryInsertRange(TimeRange timeRange)
        {
            var beginResult = Find(timeRange.BeginTime);
            // A begin time inside an existing range places the new range just after that one.
            var index = beginResult < 0 ? ~beginResult : beginResult + 1;
            Ranges.Insert(index, timeRange);
            return InsertResult.Success;
        }

        /// <summary>
        /// Puts the range back into its saved slot, then moves it to its sorted position. Removing
        /// the slot shifts later items down, so a later target drops by one. Example: rollbackIndex
        /// 1 and index 4 moves the item to 3. Index 1 or 2 leaves it in place.
        /// </summary>
        protected override InsertResult TryMoveRangeOverride(TimeRange timeRange, int rollbackIndex)
        {
            var beginResult = Find(timeRange.BeginTime);
            var index = beginResult < 0 ? ~beginResult : beginResult + 1;
            Ranges[rollbackIndex] = timeRange;
            if (index < rollbackIndex)
            {
                Ranges.MoveItem(rollbackIndex, index);
            }
            else if (index > rollbackIndex + 1)
            {
                Ranges.MoveItem(rollbackIndex, index - 1);
            }

            return InsertResult.Success;
        }
    }
}
