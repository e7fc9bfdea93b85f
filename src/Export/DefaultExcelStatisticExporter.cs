/*
 * Statistic export with no assessment: the score hooks write nothing, so rows hold only the
 * posture columns followed by "Activity".
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class DefaultExcelStatisticExporter : AbstractExcelStatisticExporter<DefaultExportData>
    {
        protected override string TemplateFileName => "EmptyReportTemplate.xlsm";
        public override Assessment Assessment => Assessment.None;

        protected override void CreateScoresHeader(ExcelDocument excelDocument)
        {
        }

        protected override void AddScore(ExcelDocument excelDocument, DefaultExportData data)
        {
        }
    }
}
