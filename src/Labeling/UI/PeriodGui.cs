/*
 * A period on the labelling timeline: one range of a technical action, shown as a bar under that
 * action's line. Each period also has a PeriodHeader row. The header's lock toggle backs Locked,
 * and its stats toggle backs Reviewed and forwards changes to StatisticsController. Selecting a
 * period shows the widget's shared PeriodArea band over it, and hovering raises the bar's height.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class PeriodGui : AbstractRangeGui<TechnicalAction, TechnicalActionGui, PeriodGui>
    {
        #region Exposed Properties
        public PeriodHeader PeriodHeader { get; private set; }
        #endregion

        #region Magic Numbers
        private const float PERIOD_HEIGHT = 6;
        #endregion

        #region Public Properties
        public override IRangeManagerGui<PeriodGui> MoveLineGui
        {
            get { return GetComponentInParent<TechnicalActionCompositeGui>(); }
        }

        public override Color Color
        {
            set
            {
                base.Color = value;
                if (IsSelected)
                    PeriodArea.UpdateColor(value);
            }
        }

        public override bool Locked { get { return PeriodHeader.LockToggle.isOn; } }

        public bool Reviewed { get { return PeriodHeader.StatsToggle.isOn; } }
        /// <summary>
        /// Resolved through the nearest TechnicalActionsWidget ancestor, so the period must sit
        /// under one.
        /// </summary>
        protected override CYTATOR.Syverio.UI.ContextMenu ContextMenu
        {
            get { return TechnicalActionsWidget.FindFrom(this).ContextMenu;}
        }

        protected override PeriodGui ThisConcreteRange => this;

        private PeriodArea PeriodArea
        {
            get
            {
                var technicalActionsWidget = TechnicalActionsWidget.FindFrom(this);
                // Returns null when no TechnicalActionsWidget is an ancestor.
                return technicalActionsWidget ? technicalActionsWidget.SelectedPeriodArea : null;
            }
        }
        #endregion

        #region Public Methods
        public static PeriodGui Create(TechnicalActionFactoryData factoryData, TechnicalActionGui technicalActionGui,
            TimeRange timeRange)
        {
            var res = Instantiate(factoryData.PeriodPrefab, technicalActionGui.transform, false);
            // The period takes the colour of its technical action's line.
            res.SetUp(technicalActionGui, timeRange, technicalActionGui.RangeLine.Color, factoryData.AbscissaConfiguration);

            res.PeriodHeader = Instantiate(factoryData.PeriodHeaderPrefab, technicalActionGui.Header.PeriodContainerTransform);
            // The review state is set before the listener is attached, so this first value does
            // not reach StatisticsController. TechnicalActionCompositeGui.ProcessInsertRange
            // reports it once the insert succeeds.
            res.PeriodHeader.StatsToggle.isOn = technicalActionGui.AreAllPeriodReviewed;
            res.PeriodHeader.LockToggle.isOn = false;
            res.PeriodHeader.StatsToggle.onValueChanged.AddListener(res.ReviewPeriod);
            res.UpdateHeader();

            technicalActionGui.Header.AddPeriodHeader(res.PeriodHeader);
            return res;
        }

        public override void Destroy()
        {
            base.Destroy();
            // The header lives under the action header's period container, not under this object,
            // so it has to be destroyed separately.
            PeriodHeader.DestroyGameObject();
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (eventData.button == PointerEventData.InputButton.Left && eventData.clickCount == 2)
            {
                // Flipping the toggle raises its onValueChanged listener, ReviewPeriod, so a
                // double left click also updates the statistics.
                PeriodHeader.StatsToggle.isOn = !Reviewed;
            }
        }

        public override void SelectRange()
        {
            base.SelectRange();
            PeriodArea.Display(this);
        }

        public override void DeselectRange()
        {
            var periodArea = PeriodArea;
            if (periodArea)
                periodArea.Hide();

            base.DeselectRange();
        }

        protected override void HighlightRange()
        {
            // Keeps the width and targets a height of 12 (2 × PERIOD_HEIGHT). UnhighlightRange
            // goes back to 6.
            targetGraphic.rectTransform.ScaleDeltaSize(
                new Vector2(targetGraphic.rectTransform.sizeDelta.x, 2 * PERIOD_HEIGHT), 0.1f);
        }

        protected override void UnhighlightRange()
        {
            targetGraphic.rectTransform
                .ScaleDeltaSize(new Vector2(targetGraphic.rectTransform.sizeDelta.x, PERIOD_HEIGHT), 0.1f);
        }

        public void ReviewPeriod(bool review)
        {
            if (review)
                MonoBehaviourSingleton<StatisticsController>.Instance.ReviewRange(Range);
            else
                MonoBehaviourSingleton<StatisticsController>.Instance.UnreviewRange(Range);
        }

        /// <summary>
        /// The previous range is passed so that StatisticsController can replace the old entry with
        /// the current Range.
        /// </summary>
        public void UpdateReviewPeriod(TimeRange oldTimeRange)
        {
            MonoBehaviourSingleton<StatisticsController>.Instance.UpdateRange(oldTimeRange, Range);
        }

        public void UpdateHeader()
        {
            PeriodHeader.DisplayRange(Range);
        }
        #endregion
    }
}
