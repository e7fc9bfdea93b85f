/*
 * Reach-zone statistic export that adds the left-hand and right-hand scores, in that order, after
 * the posture columns.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Ergo.ReachZones;

namespace CYTATOR.Syverio.Export
{
    public class ReachZonesExcelStatisticExporter : AbstractExcelStatisticExporter<ReachZonesExportData>
    {
        protected override string TemplateFileName => "SyverioReachZonesReportTemplate.xlsm";

        public override Assessment Assessment => Assessment.ReachZones;

        protected override void CreateScoresHeader(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("LeftHandScore");
            excelDocument.CreateTextCell("RightHandScore");
        }

        protected override void AddScore(ExcelDocument excelDocument, ReachZonesExportData data)
        {
            excelDocument.CreateNumericCell(data.LeftHandScore);
            excelDocument.CreateNumericCell(data.RightHandScore);
        }
    }
}
