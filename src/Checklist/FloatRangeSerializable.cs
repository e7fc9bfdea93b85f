/*
 * XML-serializable float interval with a membership test through IsBetween, used for value
 * question ranges.
 */
using CYTATOR.Syverio.Maths;
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
    [XmlType("Range")]
    public struct FloatRangeSerializable
    {
        [XmlElement(DataType = "float", ElementName = "MinimumValue")]
        public float Minimum;
        [XmlElement(DataType = "float", ElementName = "MaximumValue")]
        public float Maximum;

        public FloatRangeSerializable(float minimum, float maximum)
        {
            // Reversed bounds are swapped, so (5, 2) is stored as 2 to 5. This ordering holds only
            // for values built here, because XML deserialization sets the fields directly.
            if (minimum > maximum)
            {
                MathMisc.Swap(ref minimum, ref maximum);
            }
            Minimum = minimum;
            Maximum = maximum;
        }

        public bool Contains(float value)
        {
            return value.IsBetween(Minimum, Maximum);
        }
    }
}
