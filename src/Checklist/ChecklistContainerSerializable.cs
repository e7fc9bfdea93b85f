/*
 * Root element of a checklist XML file. It wraps the single top-level node that
 * ChecklistsConfiguration loads.
 */
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Checklist
{
	[XmlRoot("ChecklistContainer")]
	[XmlType("ChecklistXMLContainer")]
	public class ChecklistContainerSerializable
	{
		[XmlElement(ElementName = "Checklist")]
		public ChecklistComponentSerializable Checklist { get; set; }

		public ChecklistContainerSerializable()
		{
		}
	}
}
