/*
 * Protobuf snapshot of a range line: its ranges as TimeRangeSerializable values plus its name.
 * Tags 101 and 102 let a stored base reference come back as a label line or a technical action.
 * The copy constructor reads a live AbstractRangeLine. Equality compares the ranges in order and
 * then the name, which is what lets RangeConfiguration tell whether anything changed.
 */
using System;
using System.Linq;
using ProtoBuf;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    [ProtoInclude(101, typeof(LabelLineSerializable))]
    [ProtoInclude(102, typeof(TechnicalActionSerializable))]
    public abstract class AbstractRangeLineSerializable : IEquatable<AbstractRangeLineSerializable>
    {
        [ProtoMember(1)]
        public TimeRangeSerializable[] Ranges { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        public AbstractRangeLineSerializable()
        {
            Ranges = new TimeRangeSerializable[0];
            Name = string.Empty;
        }

        public AbstractRangeLineSerializable(AbstractRangeLine rangeLine)
        {
            Ranges = rangeLine.Ranges.ConvertAllToArray(range => new TimeRangeSerializable(range));
            Name = rangeLine.Name;
        }

        public bool Equals(AbstractRangeLineSerializable rangeLineSerializable) =>
            rangeLineSerializable != null &&
            Ranges.SequenceEqual(rangeLineSerializable.Ranges) &&
            Name == rangeLineSerializable.Name;

        public override bool Equals(object obj) => Equals(obj as AbstractRangeLineSerializable);

        /// <summary>
        /// Hashes only the range count and name, so objects that are equal still hash equal.
        /// </summary>
        public override int GetHashCode() => (Ranges.Length, Name).GetHashCode();
    }
}
