/*
 * NIOSH lifting export that writes one row per NIOSH range of the opened take, replacing the base
 * posture columns with seventeen lifting columns. The multi-task score is computed once when item
 * enumeration starts and stored, so every data row can also write the task-wide highest, composite
 * and mean lifting indexes. This ordering works because Populate starts the lazy enumeration
 * before writing the first data row.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;

namespace CYTATOR.Syverio.Export
{
    public class NioshExcelStatisticsExporter : AbstractExcelExporter<NioshExportData>
    {
        protected override string TemplateFileName => "SyverioNioshReportTemplate.xlsm";
        public override Assessment Assessment => Assessment.Niosh;
        /// <summary>
        /// The raw-data sheet name is the same as the base class default.
        /// </summary>
        protected override string RawDataName => "RawData";

        protected override IEnumerable<NioshExportData> CreateExportData()
        {
            // Runs when Populate starts enumerating, before any data row is written, so
            // CreateDataRow can read the stored score.
            m_MultiTaskScore = NioshMultiTask.ComputeScore(TakeManager.Instance.OpenedTake.RangeConfiguration);
            foreach (var nioshRange in m_MultiTaskScore.NioshRanges)
            {
                yield return new NioshExportData { NioshRange = nioshRange };
            }
        }

        /// <summary>
        /// Replaces the base header entirely: 17 columns, matching the 17 cells of CreateDataRow.
        /// </summary>
        protected override void CreateHeaderRow(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("Average Load Weight");
            excelDocument.CreateTextCell("Maximum Load Weight");
            excelDocument.CreateTextCell("Vertical Multiplier");
            excelDocument.CreateTextCell("Horizontal Multiplier");
            excelDocument.CreateTextCell("Asymmetric Multiplier");
            excelDocument.CreateTextCell("Displacement Multiplier");
            excelDocument.CreateTextCell("Frequency Multiplier");
            excelDocument.CreateTextCell("Handle Multiplier");
            excelDocument.CreateTextCell("Overall work lift duration ");
            excelDocument.CreateTextCell("Recommended Weight Limit");
            excelDocument.CreateTextCell("Frequency Independent RWL");
            excelDocument.CreateTextCell("Lifting Index");
            excelDocument.CreateTextCell("Frequency Independent LI");
            excelDocument.CreateTextCell("Single-Task Lifting Index");
            excelDocument.CreateTextCell("HighestLiftingIndex");
            excelDocument.CreateTextCell("Composite Lifting Index ");
            excelDocument.CreateTextCell("Mean Lifting Index");
        }

        protected override void CreateDataRow(ExcelDocument excelDocument, NioshExportData data)
        {
            excelDocument.CreateNumericCell(data.NioshRange.NioshCompute.Weight);
            excelDocument.CreateNumericCell(data.NioshRange.NioshCompute.MaxWeight);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.VerticalMultiplier);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.HorizontalMultiplier);
            excelDocument.CreateNumericCell(data.NioshRange.NioshCompute.AsymmetricMultiplier);
            excelDocument.CreateNumericCell(data.NioshRange.NioshCompute.DistanceMultiplier);
            excelDocument.CreateNumericCell(data.NioshRange.NioshCompute.FrequencyMultiplier);
            // Grip and handling duration are written as their integer values.
            excelDocument.CreateNumericCell((int)data.NioshRange.NioshCompute.Grip);
            excelDocument.CreateNumericCell((int)data.NioshRange.NioshCompute.HandlingDuration);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.RWL);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.FIRWL);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.LI);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.FILI);
            excelDocument.CreateNumericCell(data.NioshRange.NioshEvaluation.STLI);
            // The last three columns hold task-wide values and repeat on every row.
            excelDocument.CreateNumericCell(m_MultiTaskScore.HighestLiftingIndex);
            excelDocument.CreateNumericCell(m_MultiTaskScore.CLI);
            excelDocument.CreateNumericCell(m_MultiTaskScore.MeanLiftingIndex);
        }

        private NioshMultiTask.Score m_MultiTaskScore;
    }
}
