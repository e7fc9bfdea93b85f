/*
 * Label whose normal color reflects an assessment score. UpdateScore recomputes the score on the
 * AssessmentRange model, turns its criticality into a color and refreshes the tooltip if it is
 * open. It runs at start in play mode and after each drag, before the base statistics update.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.Labeling.UI
{
    public abstract class AssessmentLabelGui : LabelGui
    {
        /// <summary>
        /// The cached score color serves as NormalColor, so deselecting or unhighlighting the label
        /// restores it.
        /// </summary>
        Color m_CurrentScoreColor = SyverioColor.RangeNormalColor;

        protected override Color NormalColor
        {
            get
            {
                return m_CurrentScoreColor;
            }
        }

        protected override void Start()
        {
            base.Start();

            // Fake label having scripts triggered in the editor 
            if(Application.isPlaying)
            {
                UpdateScore();
            }
        }

        public void UpdateScore()
        {
            // Range must be an AssessmentRange; otherwise the cast throws.
            var assessmentRange = (AssessmentRange)Range;

            assessmentRange.UpdateScore();

            SetRangeColor(assessmentRange.Criticality);
            // The tooltip is refreshed only while it is open for this object's Tooltipable.
            if (MonoBehaviourSingleton<Tooltip>.Instance.Opened(GetComponent<Tooltipable>()))
            {
                UpdateTooltip();
            }
        }

        protected void SetRangeColor(ErgonomicsCriticality criticality)
        {
            m_CurrentScoreColor = ErgoController.GetColorFromCriticity(criticality);
            // LabelGui ignores Color while the label is selected, but the cached color is still
            // updated and comes back on deselect.
            Color = m_CurrentScoreColor;
        }

        protected override void UpdateStatisticsAtEndDrag()
        {
            UpdateScore();

            base.UpdateStatisticsAtEndDrag();
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            UpdateTooltip();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            // Resets the shared tooltip background that SetTooltipColor may have changed.
            MonoBehaviourSingleton<Tooltip>.Instance.ResetBackgroundColor();
        }

        protected abstract void UpdateTooltip();

        protected void SetTooltipText(string text)
        {
            gameObject.GetAddComponent<StaticTooltipable>().TooltipText = text;
        }

        protected void SetTooltipColor(Color color)
        {
            MonoBehaviourSingleton<Tooltip>.Instance.Background.color = color;
        }
    }
}
