/*
 * Concrete label range, created from factory data under its line GUI and shown, hidden and locked
 * together with its line. A left click toggles selection, a double left click duplicates the label
 * just after itself, and the end of a drag updates statistics. Selection and highlight colors
 * animate both the range and its line header. The header is highlighted only when the selected
 * range is not on the same line.
 */
using CYTATOR.Syverio.UI;
using System;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class LabelGui : AbstractRangeGui<LabelLine, LabelLineGui, LabelGui>
    {
        /// <summary>
        /// Only the setter is overridden, and it is ignored while the label is selected, so the
        /// selected color is kept.
        /// </summary>
        public override Color Color { set { if (!IsSelected) base.Color = value; } }

        protected override Syverio.UI.ContextMenu ContextMenu { get => LabelsWidget.FindFrom(this).ContextMenu; }

        protected virtual Color NormalColor
        {
            get { return SyverioColor.RangeNormalColor; }
        }

        protected override LabelGui ThisConcreteRange { get { return this; } }

        public override bool Locked
        {
            get
            {
                return RangeLineGui.RangeLine.Locked;
            }
        }

        public static LabelGui Create(LabelFactoryData factoryData, LabelLineGui labelLineGui, TimeRange timeRange)
        {
            // The prefab is chosen by the line's assessment and is parented to the line without
            // keeping its world position.
            LabelGui labelGui = Instantiate(factoryData.GetLabelRangePrefab(labelLineGui.RangeLine.Assessment), labelLineGui.transform, false);
            // NormalColor is read on the new instance, so a subclass override applies.
            labelGui.SetUp(labelLineGui, timeRange, labelGui.NormalColor, factoryData.AbscissaConfiguration);
            labelGui.Show(labelLineGui.RangeLine.Shown);

            return labelGui;
        }

        public static LabelGui Create(LabelFactoryData factoryData, LabelLineGui labelLine, LabelGui baseLabel)
        {
            // The copy has the same length and starts just after the original. For example, 10 to
            // 15 gives 16 to 21, since the begin is 15+1 and the end is 2×15+1-10.
            return Create(factoryData, labelLine, RangeFactory.Create(labelLine.RangeLine, baseLabel.Range.EndTime + 1, 2 * baseLabel.Range.EndTime + 1 - baseLabel.Range.BeginTime, baseLabel.Range.MinRange));
        }

        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if(eventData.button == UnityEngine.EventSystems.PointerEventData.InputButton.Left && eventData.clickCount == 2)
            {
                Duplicate(LabelsWidget.FindFrom(this).FactoryData);
            }
        }

        public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            UpdateStatisticsAtEndDrag();
        }

        protected virtual void UpdateStatisticsAtEndDrag()
        {
            Statistics.StatisticsController.Instance.UpdateFromLabel();
        }

        public void Duplicate(LabelFactoryData factoryData)
        {
            var labelLine = RangeLineGui;
            var labelGui = Create(factoryData, labelLine, this);
            // The copy is inserted into the line before it is selected.
            labelLine.InsertRange(labelGui);

            labelGui.SelectRange();

            Statistics.StatisticsController.Instance.UpdateFromLabel();
        }

        public override void SelectRange()
        {
            base.SelectRange();
            RunColorTransition(SyverioColor.RangeSelectedColor);
            RangeLineGui.Header.Background.RunColorTransition(SyverioColor.RangeSelectedColor);
        }

        public override void DeselectRange()
        {
            var labelLine = RangeLineGui;
            // The line GUI may be missing when the label is deselected, so its header is recolored
            // only if the line is found.
            if (labelLine)
            {
                labelLine.Header.Background.RunColorTransition(SyverioColor.HeaderNormalColor);
            }

            RunColorTransition(NormalColor);

            base.DeselectRange();
        }

        protected override void HighlightRange()
        {
            if (SelectedRange != this)
            {
                RunColorTransition(SyverioColor.RangeHighlightColor);

                // The header keeps its selected color when the selected range is on this same
                // line.
                if (SelectedRange == null || SelectedRange.RangeLineGui != RangeLineGui)
                {
                    RangeLineGui.Header.Background.RunColorTransition(SyverioColor.RangeHighlightColor);
                }
            }
        }

        protected override void UnhighlightRange()
        {
            if (SelectedRange != this)
            {
                RunColorTransition(NormalColor);
                if (SelectedRange == null || SelectedRange.RangeLineGui != RangeLineGui)
                {
                    RangeLineGui.Header.Background.RunColorTransition(SyverioColor.HeaderNormalColor);
                }
            }
        }

        private void RunColorTransition(Color color)
        {
            targetGraphic.RunColorTransition(color);
        }
    }
}
