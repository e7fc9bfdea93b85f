/*
 * Builds an Excel report by copying a template workbook to the output path, filling a raw-data
 * sheet with one header row and one row per exported item, then saving the workbook over the copy.
 * Generate owns the file handling, and Populate drives the sheet writing through an ExcelDocument
 * cursor that places each cell in the next column. Subclasses supply the template name and the
 * item sequence, and can extend the header and data rows. CreateHeaderRow and CreateDataRow must
 * write the same number of cells in the same order, because cells are placed only by the running
 * column counter.
 */
using System.Collections.Generic;
using System.IO;
using CYTATOR.Syverio.Ergo;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using UnityEngine;

namespace CYTATOR.Syverio.Export
{
    /// <summary>
    /// Base for template-driven Excel exporters; ExportData must have a parameterless constructor
    /// so that subclasses can create an item per row before filling it with SetData.
    /// </summary>
    public abstract class AbstractExcelExporter<ExportData> : AbstractExporter where ExportData : AbstractExportData, new()
    {
        /// <summary>
        /// File name, with extension, of the template under the streaming assets "Template" folder;
        /// it also sets the output extension.
        /// </summary>
        protected abstract string TemplateFileName { get; }
        /// <summary>
        /// Items to write, one per data row; Populate enumerates the sequence once, interleaved
        /// with row writing, so an iterator body runs lazily as rows are created.
        /// </summary>
        protected abstract IEnumerable<ExportData> CreateExportData();

        /// <summary>
        /// Template extension without its dot, for example "EmptyReportTemplate.xlsm" gives "xlsm".
        /// </summary>
        public override string Extension => Path.GetExtension(TemplateFileName).TrimStart('.');

        /// <summary>
        /// Name of the sheet that receives the header and data rows; SelectSheet creates it if the
        /// template has no sheet of that name.
        /// </summary>
        protected virtual string RawDataName => "RawData";

        /// <summary>
        /// Overwrites any file at path, loads the copy, fills it in memory, flags formulas for
        /// recalculation, then rewrites the same file.
        /// </summary>
        public override void Generate(string path)
        {
            // Sets a process-wide SharpZipLib setting used when the workbook package, a zip
            // archive, is read and written, so it is set before NPOI opens the file.
            ZipStrings.CodePage = 0;
            // The copy overwrites an existing file at path, so every run starts from an unmodified
            // template.
            File.Copy(Path.Combine(Application.streamingAssetsPath, "Template", TemplateFileName), path, true);

            XSSFWorkbook xssfwb;
            // The read stream is closed before the write below, which reopens the same path with
            // FileMode.Create and truncates it.
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                xssfwb = new XSSFWorkbook(file);
                file.Close();
            }
            ExcelDocument excelDocument = new ExcelDocument(xssfwb);

            // All cell writing happens in memory here; the file on disk still holds the plain
            // template until the write below.
            Populate(excelDocument);
            // Flags every sheet so that formulas in the template are recomputed when the saved
            // file is opened, since NPOI does not evaluate them on write.
            excelDocument.ForceFormulaRecalculation();

            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                xssfwb.Write(file);
                file.Close();
            }
        }

        /// <summary>
        /// Writes the header into row 0 of the raw-data sheet and the items into rows 1, 2 and on;
        /// SelectSheet resets the row cursor, so row 0 is always the header.
        /// </summary>
        protected virtual void Populate(ExcelDocument excelDocument)
        {
            excelDocument.SelectSheet(RawDataName);
            // CreateRow must come before any cell call, since cells go into the current row.
            excelDocument.CreateRow();

            CreateHeaderRow(excelDocument);

            // With three items, rows 1, 2 and 3 are created, and each row's column counter
            // restarts at 0.
            foreach (var data in CreateExportData())
            {
                excelDocument.CreateRow();

                CreateDataRow(excelDocument, data);
            }
        }

        /// <summary>
        /// Writes 53 header cells at columns 0 to 52; subclasses that call this first append their
        /// own headers from column 53.
        /// </summary>
        protected virtual void CreateHeaderRow(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("TimeStamp");

            excelDocument.CreateTextCell("TrunkFlexionExtension");
            excelDocument.CreateTextCell("TrunkLateralBending");
            excelDocument.CreateTextCell("TrunkAxialRotation");

            excelDocument.CreateTextCell("NeckFlexionExtension");
            excelDocument.CreateTextCell("NeckLateralBending");
            excelDocument.CreateTextCell("NeckAxialRotation");

            excelDocument.CreateTextCell("RightShoulderFlexionExtension");
            excelDocument.CreateTextCell("LeftShoulderFlexionExtension");
            excelDocument.CreateTextCell("RightShoulderAbductionAdduction");
            excelDocument.CreateTextCell("LeftShoulderAbductionAdduction");

            excelDocument.CreateTextCell("RightElbowFlexion");
            excelDocument.CreateTextCell("LeftElbowFlexion");
            excelDocument.CreateTextCell("RightElbowLateralFlexion");
            excelDocument.CreateTextCell("LeftElbowLateralFlexion");

            excelDocument.CreateTextCell("RightWristFlexionExtension");
            excelDocument.CreateTextCell("LeftWristFlexionExtension");
            excelDocument.CreateTextCell("RightWristDeviation");
            excelDocument.CreateTextCell("LeftWristDeviation");
            excelDocument.CreateTextCell("RightForearmPronosupination");
            excelDocument.CreateTextCell("LeftForearmPronosupination");

            excelDocument.CreateTextCell("RightUpperLegForwardFlexion");
            excelDocument.CreateTextCell("LeftUpperLegForwardFlexion");
            excelDocument.CreateTextCell("RightUpperLegAbduction");
            excelDocument.CreateTextCell("LeftUpperLegAbduction");

            excelDocument.CreateTextCell("RightLowerLegForwardFlexion");
            excelDocument.CreateTextCell("LeftLowerLegForwardFlexion");
            excelDocument.CreateTextCell("RightLowerLegLateralFlexion");
            excelDocument.CreateTextCell("LeftLowerLegLateralFlexion");

            excelDocument.CreateTextCell("RightAnkleForwardFlexion");
            excelDocument.CreateTextCell("LeftAnkleForwardFlexion");
            excelDocument.CreateTextCell("RightAnkleLateralFlexion");
            excelDocument.CreateTextCell("LeftAnkleLateralFlexion");
            excelDocument.CreateTextCell("RightAnkleTwist");
            excelDocument.CreateTextCell("LeftAnkleTwist");

            excelDocument.CreateTextCell("RightHandAltitude");
            excelDocument.CreateTextCell("LeftHandAltitude");
            excelDocument.CreateTextCell("RightElbowAltitude");
            excelDocument.CreateTextCell("LeftElbowAltitude");
            excelDocument.CreateTextCell("RightShoulderAltitude");
            excelDocument.CreateTextCell("LeftShoulderAltitude");
            excelDocument.CreateTextCell("RightFootAltitude");
            excelDocument.CreateTextCell("LeftFootAltitude");
            excelDocument.CreateTextCell("HeartAltitude");
            excelDocument.CreateTextCell("NeckAltitude");
            excelDocument.CreateTextCell("EyesAltitude");
            excelDocument.CreateTextCell("RightShoulderElevation");
            excelDocument.CreateTextCell("LeftShoulderElevation");

            // The two crossing columns are the only boolean cells in the data row.
            excelDocument.CreateTextCell("LeftArmCrossingMiddleLine");
            excelDocument.CreateTextCell("RightArmCrossingMiddleLine");

            excelDocument.CreateTextCell("LeftHandDistanceAway");
            excelDocument.CreateTextCell("RightHandDistanceAway");

            excelDocument.CreateTextCell("BasicPosture");
        }

        /// <summary>
        /// Writes the time stamp and the posture values in exactly the header's order, 53 cells in
        /// all, so each value lands under its header.
        /// </summary>
        protected virtual void CreateDataRow(ExcelDocument excelDocument, ExportData data)
        {
            excelDocument.CreateNumericCell(data.TimeStamp);

            var postures = data.PostureParameters;

            excelDocument.CreateNumericCell(postures.TrunkFlexionExtension);
            excelDocument.CreateNumericCell(postures.TrunkLateralBending);
            excelDocument.CreateNumericCell(postures.TrunkAxialRotation);

            excelDocument.CreateNumericCell(postures.NeckFlexionExtension);
            excelDocument.CreateNumericCell(postures.NeckLateralBending);
            excelDocument.CreateNumericCell(postures.NeckAxialRotation);

            excelDocument.CreateNumericCell(postures.RightShoulderFlexionExtension);
            excelDocument.CreateNumericCell(postures.LeftShoulderFlexionExtension);
            excelDocument.CreateNumericCell(postures.RightShoulderAbductionAdduction);
            excelDocument.CreateNumericCell(postures.LeftShoulderAbductionAdduction);

            excelDocument.CreateNumericCell(postures.RightElbowFlexion);
            excelDocument.CreateNumericCell(postures.LeftElbowFlexion);
            excelDocument.CreateNumericCell(postures.RightElbowLateralFlexion);
            excelDocument.CreateNumericCell(postures.LeftElbowLateralFlexion);

            excelDocument.CreateNumericCell(postures.RightWristFlexionExtension);
            excelDocument.CreateNumericCell(postures.LeftWristFlexionExtension);
            excelDocument.CreateNumericCell(postures.RightWristDeviation);
            excelDocument.CreateNumericCell(postures.LeftWristDeviation);
            excelDocument.CreateNumericCell(postures.RightForearmPronosupination);
            excelDocument.CreateNumericCell(postures.LeftForearmPronosupination);

            excelDocument.CreateNumericCell(postures.RightUpperLegForwardFlexion);
            excelDocument.CreateNumericCell(postures.LeftUpperLegForwardFlexion);
            excelDocument.CreateNumericCell(postures.RightUpperLegAbduction);
            excelDocument.CreateNumericCell(postures.LeftUpperLegAbduction);

            excelDocument.CreateNumericCell(postures.RightLowerLegForwardFlexion);
            excelDocument.CreateNumericCell(postures.LeftLowerLegForwardFlexion);
            excelDocument.CreateNumericCell(postures.RightLowerLegLateralFlexion);
            excelDocument.CreateNumericCell(postures.LeftLowerLegLateralFlexion);

            excelDocument.CreateNumericCell(postures.RightAnkleForwardFlexion);
            excelDocument.CreateNumericCell(postures.LeftAnkleForwardFlexion);
            excelDocument.CreateNumericCell(postures.RightAnkleLateralFlexion);
            excelDocument.CreateNumericCell(postures.LeftAnkleLateralFlexion);
            excelDocument.CreateNumericCell(postures.RightAnkleTwist);
            excelDocument.CreateNumericCell(postures.LeftAnkleTwist);

            excelDocument.CreateNumericCell(postures.RightHandAltitude);
            excelDocument.CreateNumericCell(postures.LeftHandAltitude);
            excelDocument.CreateNumericCell(postures.RightElbowAltitude);
            excelDocument.CreateNumericCell(postures.LeftElbowAltitude);
            excelDocument.CreateNumericCell(postures.RightShoulderAltitude);
            excelDocument.CreateNumericCell(postures.LeftShoulderAltitude);
            excelDocument.CreateNumericCell(postures.RightFootAltitude);
            excelDocument.CreateNumericCell(postures.LeftFootAltitude);
            excelDocument.CreateNumericCell(postures.HeartAltitude);
            excelDocument.CreateNumericCell(postures.NeckAltitude);
            excelDocument.CreateNumericCell(postures.EyesAltitude);
            excelDocument.CreateNumericCell(postures.RightShoulderElevation);
            excelDocument.CreateNumericCell(postures.LeftShoulderElevation);

            // The crossing flags are written as boolean cells, not numbers.
            excelDocument.CreateBooleanCell(postures.LeftArmCrossingMiddleLine);
            excelDocument.CreateBooleanCell(postures.RightArmCrossingMiddleLine);

            excelDocument.CreateNumericCell(postures.LeftHandDistanceAway);
            excelDocument.CreateNumericCell(postures.RightHandDistanceAway);

            // The posture is written as its ToString text.
            excelDocument.CreateTextCell(postures.BasicPosture.ToString());
        }
    }
}
