/*
 * Checks the scene's export buttons in Excel and XML, both for one posture and for every frame of
 * a loaded take. SaveAs puts the target path on standard input before clicking, so the save dialog
 * is answered from there. It then steps frames until no LoadingDialog is left. OpenWorkbook and
 * OpenXml read the written files back with NPOI and XmlSerializer. The asserts compare cells with
 * the on-screen score or count rows against the take's frames, and each test also checks that the
 * engine logged no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Export;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.UI.Popups;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Excel and XML reports, from the host's scene.
    /// </summary>
    public class ExportJobsTests : EngineScene
    {
        /// <summary>
        /// Answers the save dialog with <paramref name="path"/>, runs <paramref name="export"/>,
        /// then runs frames until the loading dialog has written the file and closed.
        /// </summary>
        private static void SaveAs(string path, Action export)
        {
            // The trailing newline lets a line read return the path; the input is set before the
            // click so it is ready when the dialog asks.
            Console.SetIn(new StringReader(path + "\n"));
            export();
            // Without this step the loading dialog might not exist yet, and the wait below could
            // end at once.
            EngineHost.Step();
            TakeJobsTests.StepUntil(() => !UnityEngine.Object.FindObjectOfType<LoadingDialog>());
        }

        private static IWorkbook OpenWorkbook(string path)
        {
            using var file = File.OpenRead(path);
            return new XSSFWorkbook(file);
        }

        private static System.Collections.IList OpenXml(string path, Type rowType)
        {
            // The container type is closed over the row type at run time, because the row type
            // arrives as a Type from the theory data.
            var containerType = typeof(XMLExportContainer<>).MakeGenericType(rowType);
            using var file = File.OpenRead(path);
            // The rows are read from the ExportData field by reflection and returned as a
            // non-generic list, which is enough for counting and indexing.
            return (System.Collections.IList)containerType.GetField("ExportData").GetValue(new XmlSerializer(containerType).Deserialize(file));
        }

        /// <summary>
        /// Clicks the scene's active export button of the kind.
        /// </summary>
        private static void Click(ExportRunnerBehaviour.ExportType type)
        {
            // Single throws unless exactly one export button in the scene has this kind in its
            // private m_SelectedType field.
            var button = UnityEngine.Object.FindObjectsOfType<ExportRunnerBehaviour>().Single(b => ScreenTests.Field<ExportRunnerBehaviour.ExportType>(b, "m_SelectedType") == type);
            // Sends a pointer click through the event system, as a mouse click would.
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void ExportButtonWritesTheFocusedPostureToAWorkbookWithViewsOrToXml()
        {
            LoadScene();
            StatisticJobsTests.Pose(10);
            ErgoController.Instance.LoadAssessment(RapidAssessment.Rula);
            EngineHost.Step();
            var score = (BasicAssessmentScore)ErgoController.Instance.FocusedAvatar.Assessment.Score;

            var workbookPath = Path.Combine(UserFolder, "posture.xlsm");
            SaveAs(workbookPath, () => Click(ExportRunnerBehaviour.ExportType.Excel));
            var workbook = OpenWorkbook(workbookPath);
            var rows = workbook.GetSheet("RawData");
            // LastRowNum is zero-based, so 1 means a header row and one data row for the single
            // posture.
            Assert.Equal(1, rows.LastRowNum);
            Assert.Equal("TimeStamp", rows.GetRow(0).GetCell(0).StringCellValue);
            // The column is found by its header text, so the check does not depend on column
            // order.
            var leftScore = Enumerable.Range(0, rows.GetRow(0).LastCellNum).Single(column => rows.GetRow(0).GetCell(column).StringCellValue == "LeftScore");
            Assert.Equal(score.Result[0], rows.GetRow(1).GetCell(leftScore).NumericCellValue);
            Assert.Equal(4, workbook.GetAllPictures().Count);
            Assert.NotNull(workbook.GetSheet("Screenshot"));

            var xmlPath = Path.Combine(UserFolder, "posture.xml");
            SaveAs(xmlPath, () => Click(ExportRunnerBehaviour.ExportType.XML));
            var frame = (RulaRebaExportData)Assert.Single(OpenXml(xmlPath, typeof(RulaRebaExportData)));
            Assert.Equal(score.Result[0], frame.LeftScore);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Theory]
        [InlineData(RapidAssessment.Rula, "Rula", typeof(RulaRebaExportData))]
        [InlineData(RapidAssessment.Muri, "Muri", typeof(MuriExportData))]
        [InlineData(RapidAssessment.ReachZones, "ReachZones", typeof(ReachZonesExportData))]
        [InlineData(RapidAssessment.None, "None", typeof(DefaultExportData))]
        public void StatisticsButtonsWriteEveryFrameOfTheLoadedTake(RapidAssessment method, string prefix, Type rowType)
        {
            var take = StatisticJobsTests.LoadTake();
            ErgoController.Instance.LoadAssessment(method);
            // The statistics panel shown for the take starts its buttons with the next frame.
            EngineHost.Step();
            // A lifting label adds the NIOSH workbook, as the label popup makes one.
            var lifting = new LabelLine(Assessment.Niosh, "Lifting", take.RangeConfiguration.RangeData);
            lifting.TryInsertRange(RangeFactory.Create(lifting, 0.1f, 0.3f, 0));
            take.RangeConfiguration.Labels.Add(lifting);

            // The file name is given without a prefix; the statistics export writes the method's
            // prefix before it, as in RulaReport.xlsm, plus NioshReport.xlsm for the lifting
            // label.
            SaveAs(Path.Combine(UserFolder, "Report"), () => Click(ExportRunnerBehaviour.ExportType.ExcelStatistics));
            var rows = OpenWorkbook(Path.Combine(UserFolder, prefix + "Report.xlsm")).GetSheet("RawData");
            // A LastRowNum of 20 means a header plus 20 frames; with the first frame at time 0,
            // row 20 holds 19 frame intervals.
            Assert.Equal(20, rows.LastRowNum);
            Assert.Equal(19 * take.Mocap.DeltaTime, rows.GetRow(20).GetCell(0).NumericCellValue, 4);
            var lifts = OpenWorkbook(Path.Combine(UserFolder, "NioshReport.xlsm")).GetSheet("RawData");
            // One data row for the single lifting range.
            Assert.Equal(1, lifts.LastRowNum);

            var xmlPath = Path.Combine(UserFolder, "Report.xml");
            SaveAs(xmlPath, () => Click(ExportRunnerBehaviour.ExportType.XMLStatistics));
            // The XML holds the same 20 frames, with no header row.
            Assert.Equal(20, OpenXml(xmlPath, rowType).Count);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
