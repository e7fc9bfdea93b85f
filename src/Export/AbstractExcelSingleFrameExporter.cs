/*
 * Exports a single frame: one data row built from the focused avatar's current posture and score,
 * plus a "Screenshot" sheet holding the given PNG images. The images are stored by the constructor
 * and added after the base class has written the raw-data sheet.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace CYTATOR.Syverio.Export
{
    public abstract class AbstractExcelSingleFrameExporter<ExportData> : AbstractExcelExporter<ExportData> where ExportData : AbstractExportData, new()
    {
        /// <summary>
        /// Keeps the list of PNG image buffers to be placed on the "Screenshot" sheet.
        /// </summary>
        public AbstractExcelSingleFrameExporter(List<byte[]> imagesBuffer)
        {
            m_ImagesBuffer = imagesBuffer;
        }

        /// <summary>
        /// Yields exactly one item, with time stamp 0 and no activity name, from the avatar focused
        /// at the time of export.
        /// </summary>
        protected override IEnumerable<ExportData> CreateExportData()
        {
            var avatar = ErgoController.Instance.FocusedAvatar;

            var exportData = new ExportData();
            exportData.SetData(0, avatar.AssessmentAvatar.PostureParameters, avatar.Assessment.Score);
            yield return exportData;
        }

        protected override void Populate(ExcelDocument excelDocument)
        {
            // The raw-data sheet is written first; the images then go to a separate sheet.
            base.Populate(excelDocument);
            AddImages(excelDocument);
        }

        private void AddImages(ExcelDocument excelDocument)
        {
            ISheet sheet = excelDocument.SelectSheet("Screenshot");
            // Row 0 is left empty; the first image goes in row 1.
            int index = 1;

            foreach (var imageBuffer in m_ImagesBuffer)
            {
                IDrawing patriarch = sheet.CreateDrawingPatriarch();

                // Anchors the image to the single cell at column 0 of row index, so the second
                // image sits at row 2; the picture moves and resizes with that cell.
                XSSFClientAnchor anchor = new XSSFClientAnchor(0, 0, 0, 0, 0, index, 1, index + 1) { AnchorType = AnchorType.MoveAndResize };
                // Each buffer is added to the workbook as a PNG picture, and the returned index
                // links the drawing to it.
                int pictureIndex = excelDocument.Workbook.AddPicture(imageBuffer, PictureType.PNG);
                var picture = (XSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                picture.LineStyle = LineStyle.DashDotGel;

                ++index;
            }
        }

        private readonly List<byte[]> m_ImagesBuffer;
    }
}
