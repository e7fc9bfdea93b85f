using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// A named line of time ranges kept sorted by begin time. It can remember one range and its
    /// index so that range can be taken out for a move and restored later.
    /// </summary>
    public abstract class AbstractRangeLine
    {
        public readonly RangeData RangeData;
        private int m_RollbackIndex = -1;
        public abstract string DefaultName { get; }

        private string m_Name;
        public List<TimeRange> Ranges { get; private set; }
        public string Name
        {
            get => m_Name;
            // An empty or whitespace name is replaced by DefaultName.
            set => m_Name = IsValidName(value) ? value : DefaultName;
        }

        public TimeRange RollbackRange { get; private set; }

        /// <summary>
        /// Leaves Ranges and Name unset; the subclass must call Initialize.
        /// </summary>
        protected AbstractRangeLine(RangeData rangeData)
        {
            RangeData = rangeData;
        }

        public AbstractRangeLine(string name, RangeData rangeData)
        {
            RangeData = rangeData;
            Ranges = new List<TimeRange>();
            Name = name;
        }

        public AbstractRangeLine(AbstractRangeLineSerializable rangeLineSerializable, RangeData rangeData)
        {
            RangeData = rangeData;
            Initialize(rangeLineSerializable);
        }

        protected void Initialize(AbstractRangeLineSerializable rangeLineSerializable)
        {
            Ranges = rangeLineSerializable.Ranges.ConvertAllToList(CreateNewRange);
            Name = rangeLineSerializable.Name;
        }

        protected virtual TimeRange CreateNewRange(TimeRangeSerializable rangeSerializable)
        {
            return RangeFactory.Create(this, rangeSerializable);
        }

        /// <summary>
        /// Find the index where the given time should be put in the <see cref="Ranges"/> array to keep it sorted.
        /// If a range in the <see cref="Ranges"/> array matches the given time, the index of this range is returned.
        /// Here is what the return value means:
        /// >= 0: We have found a matching TimeRange, this is its index
        ///  < 0: We have not found a matching TimeRange. If -1 - ret is > 0, then -1 - ret it the index in the 
        ///       <see cref="Ranges"/> array where the TimeRange should be inserted. Otherwise (-1 - ret = 0) it 
        ///       should be inserted at the beginning of the <see cref="Ranges"/> array.
        /// </summary>
        /// <param name="time">The seek-ed time</param>
        /// <returns>The index of the matching time range or it's "insertion point" as explained above</returns>
        public int Find(float time)
        {
            var first = 0;
            var last = Ranges.Count - 1;

            if (last == -1)
            {
                return -1;
            }

            // The binary search finds the first range whose end is after the time. It assumes the
            // ranges are sorted and do not overlap.
            while (first != last)
            {
                var middle = (first + last) / 2;
                if (time < Ranges[middle].EndTime)
                    last = middle;
                else
                    first = middle + 1;
            }

            if (time < Ranges[first].BeginTime)
            {
                // ~first equals -1 - first: the insertion point comes back as a negative number.
                return ~first;
            }

            // Only reached on the last range, when the time is at or after every end.
            if (time > Ranges[first].EndTime)
            {
                return ~(first + 1);
            }

            return first;
        }

        public InsertResult TryMoveRange(TimeRange timeRange)
        {
            // Without a prior SaveForRollback, a move does nothing.
            return m_RollbackIndex >= 0 ? TryMoveRangeOverride(timeRange, m_RollbackIndex) : InsertResult.Ignored;
        }

        protected virtual InsertResult TryMoveRangeOverride(TimeRange timeRange, int rollbackIndex)
        {
            // The saved range is removed before reinserting so it cannot collide with itself.
            Ranges.RemoveAt(rollbackIndex);
            return TryInsertRange(timeRange);
        }

        public virtual void RemoveRange(TimeRange timeRange)
        {
            // The range is removed only if the one found at its begin time has equal bounds.
            var index = Find(timeRange.BeginTime);
            if (index >= 0 && timeRange.Equals(Ranges[index]))
            {
                Ranges.RemoveAt(index);
            }
        }

        public static bool IsValidName(string rangeName)
        {
            return !string.IsNullOrWhiteSpace(rangeName);
        }

        public abstract InsertResult TryInsertRange(TimeRange timeRange);

        public virtual void SaveForRollback(TimeRange timeRange)
        {
            var index = Find(timeRange.BeginTime);
            // m_RollbackIndex is -1 when no range begins at that time.
            m_RollbackIndex = index < 0 ? -1 : index;
            // The argument itself is stored, not the list entry, so later edits to that object
            // change what Rollback puts back.
            RollbackRange = m_RollbackIndex < 0 ? null : timeRange;
        }

        public void Rollback()
        {
            if (m_RollbackIndex < 0)
                return;
            // Puts the range back at its old index without checking for overlap. This assumes the
            // range was taken out in between, for example by TryMoveRange.
            Ranges.Insert(m_RollbackIndex, RollbackRange);
            m_RollbackIndex = -1;
            RollbackRange = null;
        }
    }
}
