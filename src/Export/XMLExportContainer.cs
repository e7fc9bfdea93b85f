/*
 * XML root for exported frames: the data list is written as a Take element with one Frame element
 * per entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CYTATOR.Syverio.Export
{
    [XmlRoot("RawDataSyverio")]
    public class XMLExportContainer<T> where T : AbstractExportData, new()
    {
        [XmlArray("Take")] [XmlArrayItem("Frame")]
        public List<T> ExportData;

        public XMLExportContainer()
        {
        }

        public XMLExportContainer(int frameCount)
        {
            ExportData = new List<T>(frameCount);
        }
    }
}
