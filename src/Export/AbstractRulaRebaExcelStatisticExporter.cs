/*
 * Shares the score columns of RULA and REBA statistic exports by delegating both the header and
 * the values to one helper. The header calls and the value calls use the same order, result, right
 * side, left side, then middle, so each score lands under its header.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public abstract class AbstractRulaRebaExcelStatisticExporter : AbstractExcelStatisticExporter<RulaRebaExportData>
    {
        protected override void CreateScoresHeader(ExcelDocument excelDocument)
        {
            RulaRebaExcelExporterHelper.CreateResultScoreHeader(excelDocument);

            RulaRebaExcelExporterHelper.CreateRightSideScoreHeader(excelDocument);
            RulaRebaExcelExporterHelper.CreateLeftSideScoreHeader(excelDocument);
            RulaRebaExcelExporterHelper.CreateMiddleScoreHeader(excelDocument);
        }

        protected override void AddScore(ExcelDocument excelDocument, RulaRebaExportData data)
        {
            RulaRebaExcelExporterHelper.AddResultScore(excelDocument, data);

            RulaRebaExcelExporterHelper.AddRightSideScore(excelDocument, data);
            RulaRebaExcelExporterHelper.AddLeftSideScore(excelDocument, data);
            RulaRebaExcelExporterHelper.AddMiddleScore(excelDocument, data);
        }
    }
}
