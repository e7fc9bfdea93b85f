/*
 * Protobuf form of a LabelLine. It adds the assessment as an int, the measures as
 * MeasureSerializable pairs, and the locked and shown flags to the base fields. Tag 103 lets a
 * stored label come back as a RecordLabelSerializable. Equality extends the base check to these
 * fields.
 */
using System;
using System.Linq;
using ProtoBuf;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    [ProtoInclude(103, typeof(RecordLabelSerializable))]
    public class LabelLineSerializable : AbstractRangeLineSerializable, IEquatable<LabelLineSerializable>
    {
        [ProtoMember(3)]
        public int Assessment { get; set; }

        [ProtoMember(4)]
        public MeasureSerializable[] Measures { get; set; }

        [ProtoMember(5)]
        public bool Locked { get; set; }

        [ProtoMember(6)]
        public bool Shown { get; set; }

        public LabelLineSerializable()
        {
            Assessment = 0;
            Measures = new MeasureSerializable[0];
            Locked = false;
            // An empty snapshot defaults to hidden, while a new LabelLine starts shown.
            Shown = false;
        }

        public LabelLineSerializable(LabelLine labelLine) : base(labelLine)
        {
            Assessment = (int)labelLine.Assessment;
            // Measures follow the dictionary's enumeration order, and equality compares them as a
            // sequence, so two snapshots match only if that order agrees.
            Measures = labelLine.AssessmentsMeasures.Select(measure => new MeasureSerializable((int)measure.Key, measure.Value)).ToArray();
            Locked = labelLine.Locked;
            Shown = labelLine.Shown;
        }

        public bool Equals(LabelLineSerializable labelSerializable)
        {
            return base.Equals(labelSerializable) &&
                   Assessment == labelSerializable.Assessment &&
                   Measures.SequenceEqual(labelSerializable.Measures) &&
                   Locked == labelSerializable.Locked &&
                   Shown == labelSerializable.Shown;
        }

        public override bool Equals(object obj) => Equals(obj as LabelLineSerializable);

        public override int GetHashCode() => (base.GetHashCode(), Assessment, Measures.Length, Locked, Shown).GetHashCode();
    }
}
