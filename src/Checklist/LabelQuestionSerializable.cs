/*
 * XML form of a label entry. Loading it yields a LabelQuestion built from these serialized fields.
 */
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
    [XmlType("LabelQuestionXML")]
    public class LabelQuestionSerializable : AbstractMentalQuestionSerializable
    {
        public override ChecklistComponent LoadChecklistComponent()
        {
            return new LabelQuestion(this);
        }
    }
}
