/*
 * Serializable pair of float start and end times, stored as Protobuf fields 1 and 2. It is built
 * from a TimeRange model or from raw values, and Range gives the span between the two times. Two
 * instances are equal when both fields match exactly, and a null argument compares unequal.
 */
using ProtoBuf;
using System;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    public class TimeRangeSerializable : IEquatable<TimeRangeSerializable>
    {
        //-- properties ----------------------------------------------------------
        [ProtoMember(1)]
        public float Start { get; set; }

        [ProtoMember(2)]
        public float End { get; set; }

        /// <summary>
        /// The span is computed on each read, for example 2.5 to 4 gives 1.5; it is negative when
        /// End is before Start, since nothing checks the order.
        /// </summary>
        public float Range { get { return End - Start; } }

        //-- methods ------------------------------------------------------------
        public TimeRangeSerializable() { }

        public TimeRangeSerializable(float start, float end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Copies the model's BeginTime and EndTime into Start and End.
        /// </summary>
        public TimeRangeSerializable(TimeRange timeRange) : this(timeRange.BeginTime, timeRange.EndTime) {}

        // -- Comparer methods------------------------

        public bool Equals(TimeRangeSerializable rangeSerializable)
        {
            // Compares the floats exactly, with no tolerance.
            return rangeSerializable != null && Start == rangeSerializable.Start && End == rangeSerializable.End;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeRangeSerializable);
        }

        public override int GetHashCode()
        {
            return (Start, End).GetHashCode();
        }
    }
}
