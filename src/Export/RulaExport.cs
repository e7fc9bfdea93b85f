/*
 * Rula-specific Excel exporters: each supplies its spreadsheet template name and reports its
 * assessment as Rula, and the single-frame one appends the RULA/REBA score columns to the base
 * row.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class RulaExcelSingleFrameExporter : AbstractExcelSingleFrameExporter<RulaRebaExportData>
    {
        protected override string TemplateFileName => "SyverioRulaSingleReportTemplate.xlsm";

        public override Assessment Assessment => Assessment.Rula;

        public RulaExcelSingleFrameExporter(System.Collections.Generic.List<byte[]> imagesBuffer) : base(imagesBuffer)
        {
        }

        /// <summary>
        /// The base columns come first, then the four helper groups; CreateDataRow must call the
        /// matching Add methods in the same order or values land under the wrong headers.
        /// </summary>
        protected override void CreateHeaderRow(ExcelDocument excelDocument)
        {
            base.CreateHeaderRow(excelDocument);
            RulaRebaExcelExporterHelper.CreateResultScoreHeader(excelDocument);
            RulaRebaExcelExporterHelper.CreateRightSideScoreHeader(excelDocument);
            RulaRebaExcelExporterHelper.CreateLeftSideScoreHeader(excelDocument);
            RulaRebaExcelExporterHelper.CreateMiddleScoreHeader(excelDocument);
        }

        protected override void CreateDataRow(ExcelDocument excelDocument, RulaRebaExportData data)
        {
            base.CreateDataRow(excelDocument, data);
            RulaRebaExcelExporterHelper.AddResultScore(excelDocument, data);
            RulaRebaExcelExporterHelper.AddRightSideScore(excelDocument, data);
            RulaRebaExcelExporterHelper.AddLeftSideScore(excelDocument, data);
            RulaRebaExcelExporterHelper.AddMiddleScore(excelDocument, data);
        }
    }

    /// <summary>
    /// All behaviour comes from the shared RULA/REBA statistics base; only the template and the
    /// assessment differ.
    /// </summary>
    public class RulaExcelStatisticExporter : AbstractRulaRebaExcelStatisticExporter
    {
        protected override string TemplateFileName => "SyverioRulaReportTemplate.xlsm";

        public override Assessment Assessment => Assessment.Rula;
    }
}
