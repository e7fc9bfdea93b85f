/*
 * Base for XML exports: Generate serializes the container built by the subclass's CreateExportData
 * to the chosen path, and a null or empty path writes nothing.
 */
using CYTATOR.Syverio.IO;

namespace CYTATOR.Syverio.Export
{
    public abstract class XMLExporter<ExportData> : AbstractExporter where ExportData : AbstractExportData, new()
    {
        #region Properties
        public override string Extension => "xml";

        #endregion

        #region AbstractExporter

        public override void Generate(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                XmlFileSerializer.SaveFile(CreateExportData(), path);
            }
        }

        #endregion

        #region Protected

        protected abstract XMLExportContainer<ExportData> CreateExportData();

        #endregion
    }
}
