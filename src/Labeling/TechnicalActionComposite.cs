/*
 * Merged timeline of all technical actions. Ranges holds every action's range objects sorted by
 * begin time, and TechnicalActionsSet maps each name to its action. TryInsertRange fits a new
 * range into the gap around it, trimming its ends. It fails if the range would cross another
 * range, or if the gap is shorter than the range's minimum. Saving for rollback also reaches the
 * owning action, looked up by the range line's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    public class TechnicalActionComposite : AbstractRangeLine
    {
        public Dictionary<string, TechnicalAction> TechnicalActionsSet { get; } = new Dictionary<string, TechnicalAction>();

        public override string DefaultName => string.Empty;

        public TechnicalActionComposite(TechnicalActionSerializable[] technicalActionSerializables, RangeData rangeData) : base(string.Empty,
            rangeData)
        {
            // Reserves room for every action's ranges up front, then adds each action's range
            // objects, so both lines hold the same objects.
            Ranges.EnsureCapacity(technicalActionSerializables.Sum(technicalActionSerializable => technicalActionSerializable.Ranges.Length));
            foreach (var technicalActionSerializable in technicalActionSerializables)
            {
                var technicalAction = new TechnicalAction(technicalActionSerializable, rangeData);
                Ranges.AddRange(technicalAction.Ranges);
                TechnicalActionsSet.Add(technicalAction.Name, technicalAction);
            }
            Ranges.Sort((first, second) => first.BeginTime.CompareTo(second.BeginTime));
        }

        /// <summary>
        /// Example with ranges [0,2],[5,8]. New [1,4]: begin hits 0, so minTime is 2 plus
        /// float.Epsilon and beginIndex is 1. End misses with insertion point 1, so maxTime stays
        /// 4. The indices match, the gap is about 2, and the range becomes about [2,4] at index 1.
        /// New [1,9] gives endIndex 2 and returns RangesOverlapping.
        /// </summary>
        public override InsertResult TryInsertRange(TimeRange timeRange)
        {
            var beginResult = Find(timeRange.BeginTime);
            var endResult = Find(timeRange.EndTime);

            int beginIndex;
            float minTime;
            if (beginResult < 0)
            {
                beginIndex = ~beginResult;
                minTime = timeRange.BeginTime;
            }
            else
            {
                beginIndex = beginResult + 1;
                minTime = Ranges[beginResult].EndTime + float.Epsilon;
            }

            int endIndex;
            float maxTime;
            if (endResult < 0)
            {
                endIndex = ~endResult;
                maxTime = timeRange.EndTime;
            }
            else
            {
                endIndex = endResult;
                maxTime = Ranges[endResult].BeginTime - float.Epsilon;
            }

            if (beginIndex == endIndex)
            {
                var availableRange = maxTime - minTime;
                // Approximately lets a gap that falls short of MinRange only by float rounding
                // still pass.
                if (availableRange < timeRange.MinRange &&
                    !Mathf.Approximately(availableRange, timeRange.MinRange)) return InsertResult.TooSmallRange;

                timeRange.SetRange(minTime, maxTime);
                Ranges.Insert(beginIndex, timeRange);
                return InsertResult.Success;
            }
            
            return InsertResult.RangesOverlapping;
        }

        /// <summary>
        /// Rejects an unchanged name, a blank new name, an unknown old name or a taken new name. On
        /// success only the dictionary key moves.
        /// </summary>
        public bool RenameTechnicalAction(string oldName, string newName)
        {
            if (oldName == newName ||
                !IsValidName(newName) ||
                !TechnicalActionsSet.TryGetValue(oldName, out var technicalAction) ||
                TechnicalActionsSet.ContainsKey(newName))
                return false;

            TechnicalActionsSet.Remove(oldName);
            TechnicalActionsSet.Add(newName, technicalAction);
            return true;
        }

        public override void SaveForRollback(TimeRange timeRange)
        {
            // Since both lines hold the same range object, the owning action and this line each
            // record their own index for it.
            TechnicalActionsSet[timeRange.RangeLine.Name].SaveForRollback(timeRange);
            base.SaveForRollback(timeRange);
        }
    }
}
