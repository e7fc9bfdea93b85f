/*
 * Holds a technical action in a Protobuf-serializable form: it adds a 32-bit color as field 3 to
 * the range-line data kept by the base class. The ProtoInclude with tag 104 lets the derived
 * record type be serialized through this type. Equality and hashing both combine the base values
 * with Color.
 */
using ProtoBuf;
using System;

namespace CYTATOR.Syverio.Labeling
{
    [ProtoContract]
    [ProtoInclude(104, typeof(RecordTechnicalActionSerializable))]
    public class TechnicalActionSerializable : AbstractRangeLineSerializable, IEquatable<TechnicalActionSerializable>
    {
        [ProtoMember(3)]
        public UInt32 Color { get; set; }

        public TechnicalActionSerializable()
        {
            Color = 0;
        }

        public TechnicalActionSerializable(TechnicalAction technicalAction) : base(technicalAction)
        {
            // The action's color is converted by ColorExtension.HexaColor into the unsigned
            // integer that is stored in field 3.
            Color = ColorExtension.HexaColor(technicalAction.Color);
        }

        public bool Equals(TechnicalActionSerializable technicalActionSerializable)
        {
            return base.Equals(technicalActionSerializable) && Color == technicalActionSerializable.Color;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as TechnicalActionSerializable);
        }

        public override int GetHashCode()
        {
            // Hashes the base hash together with Color as a tuple, so two objects that are equal
            // under Equals give the same hash.
            return (base.GetHashCode(), Color).GetHashCode();
        }
    }
}
