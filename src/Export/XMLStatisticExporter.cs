/*
 * Exports the reviewed frame ranges of the statistics controller as XML, one Frame per frame
 * index, in the order SortRanges returns.
 */
using System;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.Export
{
    public class XMLStatisticExporter<ExportData> : XMLExporter<ExportData> where ExportData : AbstractExportData, new()
    {
        #region Constructors & Destructors

        public XMLStatisticExporter()
        {
            // The controller is captured when the exporter is created, and its results are read
            // when CreateExportData runs.
            m_Stats = MonoBehaviourSingleton<StatisticsController>.Instance;
        }

        #endregion

        #region AbstractExporter

        public override Assessment Assessment => Assessment.None;

        #endregion

        #region Protected

        protected override XMLExportContainer<ExportData> CreateExportData()
        {
            // ReviewedFrames only sets the list's initial capacity; the entries come from the
            // ranges.
            var container = new XMLExportContainer<ExportData>(m_Stats.Results.ReviewedFrames);
            var sortedRanges = m_Stats.Results.SortRanges();

            foreach (var frameRange in sortedRanges)
            {
                // Begin and End are both included; each frame's time stamp is DeltaTime times its
                // index, e.g. 0.02 × 150 gives 3.0 seconds.
                for (var i = frameRange.Begin; i <= frameRange.End; i++)
                {
                    var frameData = (ExportData) Activator.CreateInstance(typeof(ExportData));
                    frameData.SetData(
                        m_Stats.MocapAnimation.DeltaTime * i,
                        m_Stats.MocapAnalyzer.GetRawPostureParameters(i),
                        m_Stats.Scores[i]);
                    container.ExportData.Add(frameData);
                }
            }

            return container;
        }

        #endregion

        #region Private

        private readonly StatisticsController m_Stats;

        #endregion
    }
}
