/*
 * Runs several exporters for one output path, each writing its own file in the same directory.
 * Each file name is the exporter's Assessment text followed by the given base file name, with that
 * exporter's own extension. Exporters run in the order they were added.
 */
using System.Collections.Generic;
using System.IO;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class ExporterComposite : AbstractExporter
    {
        public override string Extension => string.Empty;
        public override Assessment Assessment => Assessment.None;

        public void AddExporter(AbstractExporter exporter)
        {
            m_Exporters.Add(exporter);
        }

        /// <summary>
        /// Removes the first matching instance only; an exporter added twice still runs once more.
        /// </summary>
        public void RemovExporter(AbstractExporter exporter)
        {
            m_Exporters.Remove(exporter);
        }

        /// <summary>
        /// For path "out/report.xlsx", an exporter with Assessment Reba and extension "xlsm" writes
        /// "out/Rebareport.xlsm"; the composite's own extension is not used.
        /// </summary>
        public override void Generate(string path)
        {
            string directory = Path.GetDirectoryName(path);
            string fileName = Path.GetFileNameWithoutExtension(path);

            // An exception from one exporter stops the loop, so later exporters write nothing.
            m_Exporters.ForEach(exporter => exporter.Generate(Path.Combine(directory, Path.ChangeExtension($"{exporter.Assessment}{fileName}", exporter.Extension))));
        }

        private readonly List<AbstractExporter> m_Exporters = new List<AbstractExporter>();
    }
}
