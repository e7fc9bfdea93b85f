/*
 * XML data for a question: its text and its flag bits, which the runtime question copies and tests
 * to decide scoring and which child branch counts.
 */
using System;
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
	[XmlType("AMentalQuestionXML")]
	public abstract class AbstractMentalQuestionSerializable : ChecklistComponentSerializable
	{
		[XmlElement(ElementName = "Question", DataType = "string")]
		public string Question = string.Empty;
		[XmlElement(ElementName = "Flags", DataType = "int")]
		public int Flags = QuestionFlags.Default;

		public AbstractMentalQuestionSerializable()
		{
		}
	}
}
