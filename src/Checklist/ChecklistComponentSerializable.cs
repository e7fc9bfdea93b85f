/*
 * XML description of a checklist node. LoadChecklistComponent, which each question kind overrides,
 * turns the record into the matching runtime node.
 */
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
	/// <summary>
	/// Registering the derived types lets an element in ChecklistComponents name any of them
	/// through its type attribute.
	/// </summary>
	[XmlInclude(typeof(QuestionSectionSerializable))]
	[XmlInclude(typeof(AbstractMentalQuestionSerializable))]
	[XmlInclude(typeof(ValueQuestionSerializable))]
	[XmlInclude(typeof(LabelQuestionSerializable))]
	[XmlInclude(typeof(EnumerationQuestionSerializable))]
	[XmlInclude(typeof(BooleanQuestionSerializable))]
	[XmlType("ChecklistComponentXML")]
	public class ChecklistComponentSerializable
	{
		[XmlArray("ChecklistComponents")]
		[XmlArrayItem("Component")]
		public ChecklistComponentSerializable[] Components;

		public ChecklistComponentSerializable()
		{
		}

		public virtual ChecklistComponent LoadChecklistComponent()
		{
			return new ChecklistComponent(this);
		}
	}
}
