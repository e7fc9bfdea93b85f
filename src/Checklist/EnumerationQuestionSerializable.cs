/*
 * XML form of an enumeration question. It holds the case labels in the order EnumerationQuestion
 * scores them, first best and last worst, and a default index that is clamped on load.
 */
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
	[XmlType("EnumerationQuestionXML")]
	public class EnumerationQuestionSerializable : AbstractMentalQuestionSerializable
	{
		[XmlArray("Cases")]
		[XmlArrayItem("Case")]
		public string[] Cases;
		[XmlElement(ElementName = "DefaultAnswer", DataType = "int")]
		public int DefaultAnswer;
		
		public EnumerationQuestionSerializable()
		{
		}

		public override ChecklistComponent LoadChecklistComponent()
		{
			return new EnumerationQuestion(this);
		}
	}
}
