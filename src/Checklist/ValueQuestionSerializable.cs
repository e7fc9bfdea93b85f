/*
 * XML form of a numeric checklist question. It holds ranges, a default answer, minimum and maximum
 * answers and the input content type, and loads into a ValueQuestion.
 */
using System.Xml.Serialization;
using static UnityEngine.UI.InputField;

namespace CYTATOR.Syverio.Checklist
{
    [XmlType("ValueQuestionXML")]
    public class ValueQuestionSerializable : AbstractMentalQuestionSerializable
    {
        [XmlArray("Ranges")]
        [XmlArrayItem("Range")]
        public FloatRangeSerializable[] Ranges;
        [XmlElement(DataType = "float", ElementName = "DefaultAnswer")]
        public float DefaultAnswer = 0f;
        /// <summary>
        /// Field and element names differ: MinAnswer is written as MinValue and MaxAnswer as
        /// MaxValue. Absent elements leave the full float range.
        /// </summary>
        [XmlElement(DataType = "float", ElementName = "MinValue")]
        public float MinAnswer = float.MinValue;
        [XmlElement(DataType = "float", ElementName = "MaxValue")]
        public float MaxAnswer = float.MaxValue;
        [XmlElement(ElementName = "ContentType")]
        public ContentType ContentType = ContentType.DecimalNumber;

        public override ChecklistComponent LoadChecklistComponent()
        {
            return new ValueQuestion(this);
        }
    }
}
