/*
 * XML form of a checklist section carrying its name, which defaults to empty. Loading it yields a
 * QuestionSection built from it.
 */
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
    [XmlType("QuestionSectionXML")]
    public class QuestionSectionSerializable : ChecklistComponentSerializable
    {
        [XmlElement(DataType = "string", ElementName = "Name")]
        public string Name = string.Empty;

        public override ChecklistComponent LoadChecklistComponent()
        {
            return new QuestionSection(this);
        }
    }
}
