/*
 * Fills one NIOSH result tile with the range name, recommended weight limit and lifting index over
 * a criticality-coloured background. Its button opens an information popup listing the range's
 * weights, multipliers, grip, duration and indices. SetUp stores the range and the popup reads it
 * at click time, so a pooled tile reused for another range shows that range's details.
 */
using System;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Image))]
    public class NioshStatisticsItem : MonoBehaviour
    {
        #region Properties
        [SerializeField]
        private Text m_LabelNameText;

        [SerializeField]
        private Text m_LiText;

        [SerializeField]
        private Text m_RwlText;

        [SerializeField]
        private Button m_OpenPopupButton;

        private NioshRange m_Range;
        #endregion

        #region Accessors
        /// <summary>
        /// Looked up on every access; RequireComponent keeps an Image on the object.
        /// </summary>
        private Image Background => GetComponent<Image>();
        #endregion

        #region Unity Methods
        private void Start()
        {
            // Registered once per instance; the handler reads m_Range at click time, so it stays
            // correct across repeated SetUp calls.
            m_OpenPopupButton.onClick.AddListener(ShowNioshInformation);
        }
        #endregion

        #region Methods
        public void SetUp(NioshRange range, Color backgroundColor)
        {
            m_Range = range;
            m_LabelNameText.text = range.RangeLine.Name;
            // The RWL is shown with one decimal here, so 12.345 becomes "12.3 Kg", while the popup
            // shows two.
            m_RwlText.text = string.Format("{0:F1} Kg", range.NioshEvaluation.RWL);
            m_LiText.text = range.NioshEvaluation.STLI.ToString("F2");
            Background.color = backgroundColor;
        }

        private void ShowNioshInformation()
        {
            // Each line is a translated label, a value with two decimals and a newline, so the
            // joined strings give one line per figure. Weights and some multipliers come from
            // NioshCompute, while the limits, indices and other multipliers come from
            // NioshEvaluation.
            string averageWeight = string.Format("{0} {1:F2}  Kg{2}", I18n.Tr("Average load weight:"), m_Range.NioshCompute.Weight, System.Environment.NewLine);
            string maximumWeight = string.Format("{0} {1:F2} Kg{2}", I18n.Tr("Maximum load weight:"), m_Range.NioshCompute.MaxWeight, System.Environment.NewLine);
            string verticalMultiplier = string.Format("{0} {1:F2}{2}", I18n.Tr("Vertical multiplier:"), m_Range.NioshEvaluation.VerticalMultiplier, System.Environment.NewLine);
            string horizontalMultiplier = string.Format("{0} {1:F2}{2}", I18n.Tr("Horizontal multiplier:"), m_Range.NioshEvaluation.HorizontalMultiplier, System.Environment.NewLine);
            string asymmetricMultiplier = string.Format("{0} {1:F2}{2}", I18n.Tr("Asymmetric multiplier:"), m_Range.NioshCompute.AsymmetricMultiplier, System.Environment.NewLine);
            string distanceMultiplier = string.Format("{0} {1:F2}{2}", I18n.Tr("Distance multiplier:"), m_Range.NioshCompute.DistanceMultiplier, System.Environment.NewLine);
            string frequenceMultiplier = string.Format("{0} {1:F2}{2}", I18n.Tr("Frequency multiplier:"), m_Range.NioshCompute.FrequencyMultiplier, System.Environment.NewLine);
            // Grip and handling duration are enums whose integer values index DropdownMeasureGui's
            // text arrays, so those arrays need an entry for every value.
            string gripMenuContent = I18n.Tr("Handle quality:") + " " + DropdownMeasureGui.NioshGrip[(int)m_Range.NioshCompute.Grip] + Environment.NewLine;
            string workDurationContent = I18n.Tr("Overall work duration:") + " " + DropdownMeasureGui.OverallTime[(int)m_Range.NioshCompute.HandlingDuration] + Environment.NewLine;
            string rwl = string.Format("{0} {1:F2} Kg{2}", I18n.Tr("Recommended weight limit:"), m_Range.NioshEvaluation.RWL, System.Environment.NewLine);
            string firwl = string.Format("{0} {1:F2}{2}", I18n.Tr("Frequency Independent RWL:"), m_Range.NioshEvaluation.FIRWL, System.Environment.NewLine);
            string shortTermLiftingIndex = string.Format("{0} {1:F2}{2}", I18n.Tr("Lifting index:"), m_Range.NioshEvaluation.STLI, System.Environment.NewLine);
            string filLiftingIndex = string.Format("{0} {1:F2}{2}", I18n.Tr("Frequency Independent LI:"), m_Range.NioshEvaluation.FILI, System.Environment.NewLine);

            // Information popup with no callback.
            PopupManager.OpenMessageBox(averageWeight + maximumWeight + verticalMultiplier + horizontalMultiplier + asymmetricMultiplier + distanceMultiplier + frequenceMultiplier + gripMenuContent + workDurationContent +
            rwl + firwl + shortTermLiftingIndex + filLiftingIndex, null, PopupType.Information);
        }
        #endregion
    }
}
