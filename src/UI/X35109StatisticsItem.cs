/*
 * Fills one X35109 tile with per-threshold results, a second row of tonnage or holding figures,
 * and the handled weight placed on the threshold bar it exceeds. Whether the range is displacing
 * picks the units, the data for the second row and the headings. A button opens a popup listing
 * the range's factors, whether the work is one-handed, and either the duration or the event
 * frequency. The popup reads the range stored by the last SetUp.
 */
using System;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class X35109StatisticsItem : MonoBehaviour
    {
        #region Properties
        [SerializeField]
        private Text m_LabelTitleText;
        [SerializeField]
        private Text m_WeightText;
        [SerializeField]
        private Text m_ResultDescriptionText;
        [SerializeField]
        private Text m_MovementResultDescriptionText;
        [SerializeField]
        private Button m_OpenPopupButton;

        /// <summary>
        /// Both text arrays are indexed by X35109Threshold values and filled for each value in
        /// SetUp.
        /// </summary>
        [SerializeField, EnumArray(typeof(X35109Threshold))]
        private Text[] m_ResultTexts;
        [SerializeField, EnumArray(typeof(X35109Threshold))]
        private Text[] m_MovementResultTexts;

        /// <summary>
        /// Bars for levels 0 upward, one of which is widened to hold the weight text; this array is
        /// not tied to the enum, so SetAverageWeight clamps its index.
        /// </summary>
        [SerializeField]
        private RectTransform[] m_Thresholds;

        private X35109Range m_Range;
        #endregion

        #region Unity Methods
        private void Start()
        {
            m_OpenPopupButton.onClick.AddListener(ShowX35109Information);
        }
        #endregion

        #region Methods
        public void SetUp(X35109Range range)
        {
            m_Range = range;
            m_LabelTitleText.text = range.RangeLine.Name;
            bool isDisplacing = range.X35109Evaluation.IsDisplacing;

            // Displacing ranges show force in daN on both rows; others show kilograms and tonnes.
            string unit = isDisplacing ? "daN" : "Kg";
            string totalWeightUnit = isDisplacing ? "daN" : "T";

            var results = isDisplacing ?
                range.X35109Evaluation.HoldResults : range.X35109Evaluation.TonnageResults;
            var count = EnumExtension.Count<X35109Threshold>();
            // Both text arrays, and both result arrays, must hold at least one entry per threshold
            // value.
            for (var i = 0; i < count; ++i)
            {
                m_ResultTexts[i].text = string.Format("{0:F2} {1}", range.X35109Evaluation.Results[i], unit);
                m_MovementResultTexts[i].text = string.Format("{0:F2} {1}", results[i], totalWeightUnit);
            }

            // Must run before SetAverageWeight: it shrinks the bar that currently holds the weight
            // text, so a tile reused from the pool does not keep an old bar widened.
            ResetThresholdSize();

            // The weight is written unformatted, unlike the two-decimal results.
            var formattedWeight = string.Format("{0} {1}", range.X35109Evaluation.WeightHandled, unit);
            var weight = range.X35109Evaluation.WeightHandled;

            // Picks the highest threshold the weight exceeds. With Min 5, Acceptable 15 and Max
            // 25, a weight of 20 passes Acceptable but not Max, giving level 2. A weight of 5 or
            // less gives level 0, and a weight of 0 or less shows no text.
            if (weight <= 0)
            {
                ResetWeightText();
            }
            else if (weight > range.X35109Evaluation.Results[(int)X35109Threshold.Max])
            {
                SetAverageWeight(formattedWeight, 3);
            }
            else if (weight > range.X35109Evaluation.Results[(int)X35109Threshold.Acceptable])
            {
                SetAverageWeight(formattedWeight, 2);
            }
            else if (weight > range.X35109Evaluation.Results[(int)X35109Threshold.Min])
            {
                SetAverageWeight(formattedWeight, 1);
            }
            else
            {
                SetAverageWeight(formattedWeight, 0);
            }

            m_ResultDescriptionText.text = isDisplacing ? I18n.Tr("Push/pull action") : I18n.Tr("Weight");
            m_MovementResultDescriptionText.text = isDisplacing ? I18n.Tr("Holding") : I18n.Tr("Tonnage");
        }

        private void SetAverageWeight(string weight, int level)
        {
            // With three bars, level 3 clamps to 2.
            level = Mathf.Clamp(level, 0, m_Thresholds.Length - 1);
            RectTransform weightThreshold = m_Thresholds[level];
            // A width of 8 marks the chosen bar, against the width of 2 that ResetThresholdSize
            // restores.
            weightThreshold.sizeDelta = new Vector2(8, weightThreshold.sizeDelta.y);
            m_WeightText.transform.SetParent(weightThreshold, false);
            // The bar needs an Image, whose colour the text takes.
            m_WeightText.color = weightThreshold.GetComponent<Image>().color;
            m_WeightText.text = weight;
        }

        private void ResetWeightText()
        {
            m_WeightText.text = string.Empty;
        }

        private void ResetThresholdSize()
        {
            // The weight text's parent is the bar chosen by the last SetAverageWeight call, or the
            // parent it started with.
            RectTransform parent = (RectTransform)m_WeightText.transform.parent;
            parent.sizeDelta = new Vector2(2, parent.sizeDelta.y);
        }

        private void ShowX35109Information()
        {
            // Carrying ranges are named as load handling and all others as push/pull.
            var handlingName = (m_Range.X35109Evaluation.IsCarrying ? I18n.Tr("Manual load handling") : I18n.Tr("Push/pull action")) ?? "";

            string labelHandlingName = m_Range.RangeLine.Name + " (" + handlingName + ")" + System.Environment.NewLine + System.Environment.NewLine;
            string verticalFactor = string.Format("{0} {1:F2}{2}", I18n.Tr("Vertical factor:"), m_Range.X35109Evaluation.VerticalFactor, System.Environment.NewLine);
            string distanceFactor = string.Format("{0} {1:F2}{2}", I18n.Tr("Distance factor:"), m_Range.X35109Evaluation.DistanceFactor, System.Environment.NewLine);
            string conditionFactor = string.Format("{0} {1:F2}{2}", I18n.Tr("Condition factor:"), m_Range.X35109Evaluation.ConditionFactor, System.Environment.NewLine);
            string environmentFactor = string.Format("{0} {1:F2}{2}", I18n.Tr("Environmental factor:"), m_Range.X35109Evaluation.EnvironmentFactor, System.Environment.NewLine);
            string organizationFactor = string.Format("{0} {1:F2}{2}", I18n.Tr("Organization factor:"), m_Range.X35109Evaluation.OrganizationFactor, System.Environment.NewLine);
            // A hand factor of exactly 1 is reported as not one-handed.
            string handValue = m_Range.X35109Evaluation.HandFactor == 1f ? I18n.Tr("No") : I18n.Tr("Yes");
            string hand = I18n.Tr("One handed manipulation:") + " " + handValue + System.Environment.NewLine;
            // Carrying ranges index the duration texts with Duration; others index the frequency
            // texts with the integer value of ForceFrequency.
            string overallDurationOrForceFrequency = m_Range.X35109Evaluation.IsCarrying ? I18n.Tr("Overall duration:") + " " + SliderMeasureGui.X35Duration[m_Range.X35109Evaluation.Duration] :
                 I18n.Tr("Event frequency:") + " " + SliderMeasureGui.X35EventFrequency[(int)m_Range.X35109Evaluation.ForceFrequency];

            PopupManager.OpenMessageBox(labelHandlingName + verticalFactor + distanceFactor + conditionFactor + environmentFactor + organizationFactor
                + hand + overallDurationOrForceFrequency, null, PopupType.Information);
        }
        #endregion
    }
}
