/*
 * Single-frame export with no assessment scores, using the empty single-report template and
 * passing the screenshots to the base class.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class DefaultExcelSingleFrameExporter : AbstractExcelSingleFrameExporter<DefaultExportData>
    {
        protected override string TemplateFileName => "EmptySingleReportTemplate.xlsm";
        public override Assessment Assessment => Assessment.None;

        public DefaultExcelSingleFrameExporter(List<byte[]> imagesBuffer) : base(imagesBuffer) { }
    }
}
