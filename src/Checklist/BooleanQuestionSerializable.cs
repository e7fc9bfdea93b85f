/*
 * XML form of a boolean question. LoadChecklistComponent builds the runtime BooleanQuestion, and a
 * missing DefaultAnswer element leaves the default false.
 */
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
	[XmlType("BooleanQuestionXML")]
	public class BooleanQuestionSerializable : AbstractMentalQuestionSerializable
	{
		[XmlElement(ElementName = "DefaultAnswer", DataType = "boolean")]
		public bool DefaultAnswer;

		public BooleanQuestionSerializable()
		{
		}

		public override ChecklistComponent LoadChecklistComponent()
		{
			return new BooleanQuestion(this);
		}
	}
}
