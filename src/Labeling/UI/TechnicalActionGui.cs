/*
 * One technical action's line on the timeline, holding its periods, with a header in the side
 * stack. The header's tri-state stats toggle reviews or unreviews every period at once, and each
 * period's header is ordered by where its range starts. The GameObject name follows the action
 * name so that the composite can find the line.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class TechnicalActionGui : AbstractRangeLineGui<TechnicalAction, TechnicalActionGui, PeriodGui, TechnicalActionHeader>
    {
        #region Properties
        public bool AreAllPeriodReviewed => Header.StatsToggle.FullyChecked;
        #endregion

        #region Public Methods
        public static TechnicalActionGui Create(TechnicalActionFactoryData factoryData,
            TechnicalAction technicalAction, Transform technicalActionsContainer)
        {
            TechnicalActionGui res =
                Instantiate(factoryData.TechnicalActionPrefab, technicalActionsContainer, false);

            res.RangeLine = technicalAction;
            // Must match the action name for TechnicalActionCompositeGui.FindTechnicalAction.
            res.name = technicalAction.Name;
            res.Header = Instantiate(factoryData.TechnicalActionHeaderPrefab, factoryData.TechnicalActionsStack.content);
            res.Header.RangeName = technicalAction.Name;
            // Turned off before the click listener is added. ReviewRanges handles the line's
            // periods as a whole.
            res.Header.StatsToggle.NotifySubToggles = false;
            res.Header.StatsToggle.OnClicked.AddListener(res.ReviewRanges);

            foreach (var period in technicalAction.Ranges)
            {
                // The periods already in the model only get GUIs here. Their headers join the
                // header when an insert succeeds.
                PeriodGui.Create(factoryData, res, period);
            }

            return res;
        }

        public override void RemoveRange(PeriodGui rangeGui)
        {
            // The period header is taken off the action header before the base removes the range.
            Header.RemovePeriodHeader(rangeGui.PeriodHeader);
            base.RemoveRange(rangeGui);
        }

        public override void Rename(string newName)
        {
            base.Rename(newName);
            // Reads the name back from the model so the GameObject name matches what the base
            // rename stored.
            name = RangeLine.Name;
        }

        public void ChangeColor(Color color)
        {
            if (RangeLine.Color != color)
            {
                RangeLine.Color = color;
                foreach (var periodGui in RangesComponents)
                {
                    // Each period's Color setter also recolours the PeriodArea band when that
                    // period is selected.
                    periodGui.Color = color;
                }
            }
        }
        #endregion

        #region Protected Methods
        protected override void ProcessInsertRange(PeriodGui rangeGui, InsertResult insertResult)
        {
            switch (insertResult)
            {
                case InsertResult.Success:
                    SetUpHeader(rangeGui);
                    break;
            }
        }
        protected override void ProcessMoveRange(PeriodGui rangeGui, InsertResult insertResult)
        {
            switch (insertResult)
            {
                case InsertResult.Success:
                    rangeGui.UpdateHeader();
                    // A move can change where the period sits, so its header is reordered by the
                    // index Find returns for the new start time.
                    rangeGui.PeriodHeader.SetOrder(RangeLine.Find(rangeGui.Range.BeginTime));
                    break;
            }
        }
        #endregion

        #region Private Methods
        private void SetUpHeader(PeriodGui periodGui)
        {
            Header.AddPeriodHeader(periodGui.PeriodHeader);
            periodGui.PeriodHeader.SetOrder(RangeLine.Find(periodGui.Range.BeginTime));
        }

        private void ReviewRanges(TriStateToggle.ToggleStatus status)
        {
            switch (status)
            {
                // A partial state matches neither case and changes nothing.
                case TriStateToggle.ToggleStatus.FullyChecked:
                    MonoBehaviourSingleton<StatisticsController>.Instance.ReviewRanges(RangeLine.Ranges);
                    break;
                case TriStateToggle.ToggleStatus.FullyUnchecked:
                    MonoBehaviourSingleton<StatisticsController>.Instance.UnreviewRanges(RangeLine.Ranges);
                    break;
            }
        }
        #endregion
    }
}
