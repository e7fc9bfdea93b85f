/*
 * Runs one popup in two modes for label lines. The creator mode starts from the default name and
 * the current ergonomic assessment and offers assessment toggles. The editor mode hides the
 * toggles and loads the edited line's name and stored measures into the measure controls. When the
 * popup is closed with validation, it either builds a new label line with one range at the replay
 * time or rewrites the edited line's name and measures. A SetUp call must come first, because
 * closing does nothing without the widget reference.
 */
using System.Linq;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class LabelConfigurationPopup : InteractablePopupWindow
    {
        [SerializeField] private MeasureContainerSpawner m_MeasureController;
        [SerializeField] private InputField m_InputLabelName;
        [SerializeField] private GameObject m_AssessmentTogglesPanel;
        [SerializeField] private ToggleGroup m_AssessmentTogglesGroup;
        /// <summary>
        /// Indexed by the Assessment value; entries may be left empty and are skipped.
        /// </summary>
        [SerializeField, EnumArray(typeof(Assessment))] private Toggle[] m_AssessmentToggles;

        private LabelsWidget m_LabelsWidget;
        private LabelLineGui m_EditedLabelGui;

        private string LabelName
        {
            get => m_InputLabelName.text;
            set => m_InputLabelName.text = value;
        }

        /// <summary>
        /// Unity's object-to-bool test: true only after SetUpLabelEditor has stored a label gui.
        /// </summary>
        private bool EditMode => m_EditedLabelGui;

        public void SetUpLabelCreator(LabelsWidget labelsWidget)
        {
            m_LabelsWidget = labelsWidget;
            LabelName = LabelLine.DEFAULT_NAME;
            m_MeasureController.OpenAssessment((Assessment)ErgoController.Instance.AssessmentType);
            // Walks the toggle slots by Assessment value. Each present toggle is switched on if it
            // matches the controller's assessment, reopens the assessment on change, and is
            // enabled only when the license feature with the same integer value is available.
            for (var assessment = Assessment.None; (int)assessment < m_AssessmentToggles.Length; assessment++)
            {
                var toggle = m_AssessmentToggles[(int)assessment];
                if (toggle)
                {
                    toggle.isOn = m_MeasureController.LabelAssessment == assessment;
                    toggle.onValueChanged.AddListener(OpenActiveAssessment);
                    toggle.interactable = LicenseManager.IsFeatureAvailable((LicenseManager.Feature)assessment);
                }
            }
        }

        public void SetUpLabelEditor(LabelsWidget labelsWidget, LabelLineGui editedLabelGui)
        {
            m_LabelsWidget = labelsWidget;
            m_EditedLabelGui = editedLabelGui;
            LabelName = m_EditedLabelGui.RangeLine.Name;
            m_AssessmentTogglesPanel.Deactivate();
            m_MeasureController.OpenAssessment(m_EditedLabelGui.RangeLine.Assessment);

            try
            {
                // Flattens the measure controls of all customized containers. Only measures that
                // the line already stores overwrite a control's value; the rest keep what
                // OpenAssessment gave them.
                var allMeasureGuis = m_MeasureController.GetCustomizedMeasures().SelectMany(container => container.Measures);
                foreach (var measureGui in allMeasureGuis)
                {
                    if (m_EditedLabelGui.RangeLine.GetMeasure(measureGui.GetAssessmentMeasureType(), out var measure))
                    {
                        measureGui.Value = measure;
                    }
                }
            }
            catch (System.NullReferenceException e)
            {
                Debug.LogError($"Load measure failed. {e.Message}");
            }
        }

        private void OpenActiveAssessment(bool open)
        {
            // The toggle group fires for the toggle being switched off too; only the one turning
            // on reopens the assessment.
            if (open)
            {
                // The active toggle's position in the array is taken as the Assessment value.
                var assessment = (Assessment)System.Array.IndexOf(m_AssessmentToggles, m_AssessmentTogglesGroup.GetActive());
                m_MeasureController.OpenAssessment(assessment);
            }
        }

        protected override void Close(PopupArgs closingArgs)
        {
            base.Close(closingArgs);
            // A cancelled close, or one without a widget, changes nothing.
            if ((closingArgs as InteractablePopupArgs).Validated && m_LabelsWidget)
            {
                if (EditMode)
                {
                    EditLabel();
                }
                else
                {
                    CreateLabel();
                }
            }
        }

        private void CreateLabel()
        {
            // The new line takes the range configuration of the opened take.
            var label = new LabelLine(m_MeasureController.LabelAssessment, LabelName, TakeManager.Instance.OpenedTake.RangeConfiguration.RangeData);
            var labelLineGui = LabelLineGui.Create(m_LabelsWidget.FactoryData, label);
            ConfigureMeasures(label);

            var currentTime = TakeManager.Instance.Replayer.Timer;
            // The first range starts at the replay time and spans a quarter of the visible axis.
            // For example, time 5 with an axis range of 20 gives 5 to 10.
            var range = RangeFactory.Create(label, currentTime, currentTime + m_LabelsWidget.HorizontalAxis.Range * 0.25f, RangeFactory.DEFAULT_MIN_RANGE);
            labelLineGui.InsertRange(LabelGui.Create(m_LabelsWidget.FactoryData, labelLineGui, range));
            m_LabelsWidget.AddLabelLine(labelLineGui);
        }

        private void EditLabel()
        {
            // The old measures are dropped, so afterwards the line holds only what
            // ConfigureMeasures adds from dirty controls.
            m_EditedLabelGui.RangeLine.AssessmentsMeasures.Clear();
            m_EditedLabelGui.Rename(LabelName);
            ConfigureMeasures(m_EditedLabelGui.RangeLine);

            var ranges = m_EditedLabelGui.RangesComponents;
            // The first range decides the type for all of them. Assessment ranges recompute their
            // score from the new measures.
            if (ranges.Length > 0 && ranges[0] is AssessmentLabelGui)
            {
                foreach (var range in ranges)
                {
                    (range as AssessmentLabelGui).UpdateScore();
                }
            }

            StatisticsController.Instance.UpdateFromLabel();
        }

        private void ConfigureMeasures(LabelLine label)
        {
            // Only controls flagged dirty are written into the line.
            var allDirtyMeasures = m_MeasureController.GetCustomizedMeasures().SelectMany(container => container.DirtyMeasures);
            foreach (var dirtyMeasure in allDirtyMeasures)
            {
                label.AddMeasure(dirtyMeasure.GetAssessmentMeasureType(), dirtyMeasure.Value);
            }
        }
    }
}
