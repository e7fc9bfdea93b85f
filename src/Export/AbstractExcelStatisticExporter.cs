/*
 * Exports per-frame statistics: one row for each frame of the sorted statistic ranges, with
 * posture values, assessment scores and the name of the technical action, if any, covering that
 * frame. Subclasses choose the score columns, placed after the base posture columns and before a
 * final "Activity" column. When any technical actions exist, an "Activities" sheet listing their
 * names is added after the raw data.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.Export
{
    public abstract class AbstractExcelStatisticExporter<ExportData> : AbstractExcelExporter<ExportData> where ExportData : AbstractExportData, new()
    {
        /// <summary>
        /// Uses the opened take's technical actions, or an empty composite when no take is open, so
        /// that every frame then gets an empty activity.
        /// </summary>
        public AbstractExcelStatisticExporter()
        {
            m_ActivityController = TakeManager.Instance.OpenedTake?.RangeConfiguration.TechnicalActions ?? new TechnicalActionComposite(new TechnicalActionSerializable[0], null);
        }

        protected override void Populate(ExcelDocument excelDocument)
        {
            base.Populate(excelDocument);

            PopulateActivy(excelDocument);
        }

        /// <summary>
        /// Column order is base posture columns, then scores, then "Activity"; CreateDataRow keeps
        /// the same order.
        /// </summary>
        protected override void CreateHeaderRow(ExcelDocument excelDocument)
        {
            base.CreateHeaderRow(excelDocument);

            CreateScoresHeader(excelDocument);
            CreateActivityHeader(excelDocument);
        }

        protected override void CreateDataRow(ExcelDocument excelDocument, ExportData data)
        {
            base.CreateDataRow(excelDocument, data);

            AddScore(excelDocument, data);
            AddActivity(excelDocument, data);
        }

        /// <summary>
        /// Walks every frame of every sorted range and caches the current action and the frame
        /// where the cache expires, so the action lookup runs only when a frame reaches that limit.
        /// The cache relies on frames rising across the whole walk. Example with one action from
        /// frame 10 to 20: frame 0 is not found, its insertion point 0 gives the next start, 10, so
        /// frames 0 to 9 get no activity; frame 10 finds the action and sets the limit to 21; frame
        /// 21 gets insertion point 1, equal to Count, so the limit becomes TotalFrames.
        /// </summary>
        protected override IEnumerable<ExportData> CreateExportData()
        {
            StatisticsController statistics = StatisticsController.Instance;
            Animation.MocapAnimation mocap = statistics.MocapAnimation;

            TimeRange currentRange = null;
            int nextPeriodFrame = 0;

            var sortedFrameRange = statistics.Results.SortRanges();

            foreach (FrameRange range in sortedFrameRange)
            {
                for (int frame = range.Begin;
                    frame <= range.End;
                    ++frame)
                {
                    var exportData = new ExportData();

                    if (frame >= nextPeriodFrame)
                    {
                        int index = m_ActivityController.Find(mocap.FrameToTime(frame));

                        // A negative result is the bitwise complement of the insertion point, the
                        // index of the first action starting after this time.
                        if (index < 0)
                        {
                            index = ~index;

                            currentRange = null;

                            // No action starts later, so no lookup is needed for the rest of the
                            // take.
                            if (index == m_ActivityController.Ranges.Count)
                            {
                                nextPeriodFrame = statistics.TotalFrames;
                            }
                            else
                            {
                                TimeRange period = m_ActivityController.Ranges[index];
                                nextPeriodFrame = mocap.TimeToFrame(period.BeginTime);

                                // The frame may already reach the next action's first frame after
                                // time-to-frame conversion, in which case that action is taken at
                                // once.
                                if (frame >= nextPeriodFrame)
                                {
                                    currentRange = period;
                                    nextPeriodFrame = mocap.TimeToFrame(period.EndTime) + 1;
                                }
                            }
                        }
                        else
                        {
                            currentRange = m_ActivityController.Ranges[index];
                            nextPeriodFrame = mocap.TimeToFrame(currentRange.EndTime) + 1;
                        }
                    }

                    // The time stamp is the frame number times the frame duration, for example
                    // frame 30 at 0.02 gives 0.6, and the score is read at the same frame index.
                    exportData.SetData(mocap.DeltaTime * frame
                        , statistics.MocapAnalyzer.GetRawPostureParameters(frame)
                        , statistics.Scores[frame]
                        , currentRange == null ? string.Empty : currentRange.RangeLine.Name);

                    yield return exportData;
                }
            }
        }

        /// <summary>
        /// Writes score header cells; AddScore must write the same number of cells in the same
        /// order.
        /// </summary>
        protected abstract void CreateScoresHeader(ExcelDocument excelDocument);

        private void CreateActivityHeader(ExcelDocument excelDocument)
        {
            excelDocument.CreateTextCell("Activity");
        }

        private void AddActivity(ExcelDocument excelDocument, ExportData data)
        {
            excelDocument.CreateTextCell(data.Activity);
        }

        protected abstract void AddScore(ExcelDocument excelDocument, ExportData data);

        /// <summary>
        /// Writes nothing when there are no technical actions; otherwise row 0 is the "Activity"
        /// header and each action name follows on its own row.
        /// </summary>
        private void PopulateActivy(ExcelDocument excelDocument)
        {
            var technicalActions = m_ActivityController.TechnicalActionsSet;

            if (technicalActions.Count > 0)
            {
                excelDocument.SelectSheet("Activities");
                excelDocument.CreateRow();
                CreateActivityHeader(excelDocument);

                foreach (var activity in technicalActions.Values)
                {
                    excelDocument.CreateRow();
                    excelDocument.CreateTextCell(activity.Name);
                }
            }
        }

        private readonly TechnicalActionComposite m_ActivityController;
    }
}
