/*
 * MURI statistic export that adds nine integer score columns after the posture columns. The header
 * order here differs from the field order in MuriExportData but matches the order of the AddScore
 * calls, which keeps each value under its header.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public class MuriExcelStatisticExporter : AbstractExcelStatisticExporter<MuriExportData>
    {
        protected override string TemplateFileName => "EmptyReportTemplate.xlsm";
        public override Assessment Assessment => Assessment.Muri;

        /// <summary>
        /// The nine headers must stay in the same order as the values written in AddScore.
        /// </summary>
        protected override void CreateScoresHeader(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("TrunkScore");
            excelDocument.CreateTextCell("TrunkLateralBendingScore");
            excelDocument.CreateTextCell("WristAltitudeScore");
            excelDocument.CreateTextCell("LegsScore");
            excelDocument.CreateTextCell("WristTwistScore");
            excelDocument.CreateTextCell("LiftGripScore");
            excelDocument.CreateTextCell("TrunkTwistScore");
            excelDocument.CreateTextCell("WalkScore");
            excelDocument.CreateTextCell("LiftWeightScore");
        }

        /// <summary>
        /// The third value, for example, is WristAltitudeScore, under the third header.
        /// </summary>
        protected override void AddScore(ExcelDocument excelDocument, MuriExportData data)
        {
            excelDocument.CreateNumericCell(data.TrunkScore);
            excelDocument.CreateNumericCell(data.TrunkLateralBendingScore);
            excelDocument.CreateNumericCell(data.WristAltitudeScore);
            excelDocument.CreateNumericCell(data.LegsScore);
            excelDocument.CreateNumericCell(data.WristTwistScore);
            excelDocument.CreateNumericCell(data.LiftGripScore);
            excelDocument.CreateNumericCell(data.TrunkTwistScore);
            excelDocument.CreateNumericCell(data.WalkScore);
            excelDocument.CreateNumericCell(data.LiftWeightScore);
        }
    }
}
