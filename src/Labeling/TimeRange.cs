/*
 * Time intervals on a line, and the factory that builds them. RangeFactory creates a plain
 * TimeRange or, for label lines, a subclass chosen by the assessment, then sets its bounds from
 * values or from a snapshot. TimeRange's bound setters keep begin at or above zero, end at or
 * below RangeData.MaximumTime, and the span at least MinRange where the maximum allows. Each
 * mutating member raises OnChanged.
 */
using System;
using System.Runtime.CompilerServices;
using CYTATOR.Syverio.Maths;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    public static class RangeFactory
    {
        public const float DEFAULT_MIN_RANGE = 1f;

        public static TimeRange Create(AbstractRangeLine rangeLine, float beginTime, float endTime,
            float minRange = DEFAULT_MIN_RANGE)
        {
            return SetUp(new TimeRange(rangeLine, rangeLine.RangeData), beginTime, endTime, minRange);
        }

        public static TimeRange Create(AbstractRangeLine rangeLine, TimeRangeSerializable rangeSerializable)
        {
            return SetUp(new TimeRange(rangeLine, rangeLine.RangeData), rangeSerializable);
        }

        /// <summary>
        /// Chosen only when the argument's static type is LabelLine, which routes it through
        /// Instantiate.
        /// </summary>
        public static TimeRange Create(LabelLine labelLine, float beginTime, float endTime,
            float minRange = DEFAULT_MIN_RANGE)
        {
            return SetUp(Instantiate(labelLine), beginTime, endTime, minRange);
        }

        public static TimeRange Create(LabelLine labelLine, TimeRangeSerializable rangeSerializable)
        {
            return SetUp(Instantiate(labelLine), rangeSerializable);
        }

        private static TimeRange Instantiate(LabelLine labelLine)
        {
            switch (labelLine.Assessment)
            {
                case Ergo.Assessment.Niosh:
                    return new NioshRange(labelLine, labelLine.RangeData);
                case Ergo.Assessment.X35109:
                    return new X35109Range(labelLine, labelLine.RangeData);
                default:
                    return new TimeRange(labelLine, labelLine.RangeData);
            }
        }

        private static TimeRange SetUp(TimeRange timeRange, float beginTime, float endTime, float minRange)
        {
            timeRange.SetRange(beginTime, endTime, minRange);
            return timeRange;
        }

        private static TimeRange SetUp(TimeRange timeRange, TimeRangeSerializable rangeSerializable)
        {
            // The saved Range becomes the minimum, capped at DEFAULT_MIN_RANGE: 0.4 stays 0.4,
            // while 3 becomes 1.
            timeRange.SetRange(rangeSerializable.Start, rangeSerializable.End,
                Mathf.Min(rangeSerializable.Range, DEFAULT_MIN_RANGE));
            return timeRange;
        }
    }

    public class TimeRange : IEquatable<TimeRange>
    {
        public readonly AbstractRangeLine RangeLine;
        public readonly RangeData RangeData;

        private float m_BeginTime;
        private float m_EndTime;
        private float m_MinRange;

        public float BeginTime
        {
            get => m_BeginTime;
            set
            {
                // Example with end 10 and minimum 1: a value of 9.5 becomes 9, and -2 becomes 0.
                m_BeginTime = Mathf.Max(value <= m_EndTime - m_MinRange ? value : m_EndTime - m_MinRange, 0);
                OnChanged?.Invoke();
            }
        }

        public float EndTime
        {
            get => m_EndTime;
            set
            {
                // Pushed to at least begin plus MinRange, then capped at MaximumTime, so near the
                // maximum the span can fall short of MinRange.
                m_EndTime = Mathf.Min(value >= m_BeginTime + m_MinRange ? value : m_BeginTime + m_MinRange,
                    RangeData.MaximumTime);
                OnChanged?.Invoke();
            }
        }

        public float Range => m_EndTime - m_BeginTime;

        public float MinRange
        {
            get => m_MinRange;
            set => SetRange(m_BeginTime, m_EndTime, value);
        }

        public event Action OnChanged;

        public TimeRange(AbstractRangeLine rangeLine, RangeData rangeData)
        {
            RangeLine = rangeLine;
            RangeData = rangeData;
        }

        public virtual TimeRange Clone()
        {
            var clonedRange = new TimeRange(RangeLine, RangeData);
            clonedRange.SetRange(this);
            return clonedRange;
        }

        /// <summary>
        /// The MinRange setter routes here, so changing the minimum can move the current bounds.
        /// </summary>
        public void SetRange(float beginTime, float endTime, float minRange)
        {
            m_MinRange = Mathf.Clamp(minRange, 0f, RangeData.MaximumTime);
            SetRange(beginTime, endTime);
        }

        public void SetRange(float beginTime, float endTime)
        {
            // Reversed bounds are swapped, so SetRange(5, 2) gives [2, 5].
            if (beginTime > endTime)
            {
                MathMisc.Swap(ref beginTime, ref endTime);
            }

            if (beginTime < 0)
            {
                beginTime = 0;
            }

            if (endTime > RangeData.MaximumTime)
            {
                endTime = RangeData.MaximumTime;
            }

            // Begin is settled before end so the end check compares against the final begin. If
            // MaximumTime is below MinRange, the end is capped and the span can be shorter than
            // MinRange. The span is compared as Range computes it, so a loaded range whose minimum
            // is its own span keeps its bounds to the bit.
            m_BeginTime = endTime - beginTime >= m_MinRange ? beginTime : Mathf.Max(endTime - m_MinRange, 0);
            m_EndTime = endTime - m_BeginTime >= m_MinRange
                ? endTime
                : Mathf.Min(m_BeginTime + m_MinRange, RangeData.MaximumTime);
            OnChanged?.Invoke();
        }

        /// <summary>
        /// Copies the fields as they are, with no clamping; Clone uses this so the copy matches
        /// exactly.
        /// </summary>
        public void SetRange(TimeRange timeRange)
        {
            m_BeginTime = timeRange.m_BeginTime;
            m_EndTime = timeRange.m_EndTime;
            m_MinRange = timeRange.m_MinRange;
            OnChanged?.Invoke();
        }

        /// <summary>
        /// Shifts both ends and keeps the span; an overshoot pins the range to that edge. With
        /// maximum 10, [2,5] offset by 7 gives [7,10], and offset by -4 gives [0,3].
        /// </summary>
        public void OffsetRange(float timeOffset)
        {
            float newBeginTime = m_BeginTime + timeOffset;
            float newEndTime = m_EndTime + timeOffset;
            if (newBeginTime < 0)
            {
                newBeginTime = 0;
                newEndTime = Range;
            }

            if (newEndTime > RangeData.MaximumTime)
            {
                newBeginTime = RangeData.MaximumTime - Range;
                newEndTime = RangeData.MaximumTime;
            }

            m_BeginTime = newBeginTime;
            m_EndTime = newEndTime;
            OnChanged?.Invoke();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(float time)
        {
            // Both ends are inclusive, so a time equal to one range's end and the next range's
            // begin lies in both.
            return time >= BeginTime && time <= EndTime;
        }

        public override string ToString()
        {
            return $"[{m_BeginTime:N1};{m_MinRange:N1};{m_EndTime:N1}]";
        }

        #region Equality

        /// <summary>
        /// Compares only the bounds, not MinRange or the owning line; RemoveRange uses this to
        /// confirm the range it found.
        /// </summary>
        public bool Equals(TimeRange timeRange)
        {
            return timeRange != null &&
                   BeginTime == timeRange.BeginTime &&
                   EndTime == timeRange.EndTime;
        }

        public override bool Equals(object obj) => Equals(obj as TimeRange);

        public override int GetHashCode() => (BeginTime, EndTime).GetHashCode();

        #endregion
    }
}
