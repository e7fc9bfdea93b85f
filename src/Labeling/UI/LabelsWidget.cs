/*
 * Hosts the labels tab of the timeline. It keeps the list of LabelLine models in step with the row
 * guis under FactoryData's containers, and opens the configuration popups. It handles the range
 * context menu for duplicate, edit and remove. It listens to replay time and statistics time-frame
 * events and pushes the time to every line's activation status, using a cheaper incremental update
 * when time moves forward by less than 0.05 s. Adding or removing lines refreshes statistics and
 * forces the header stack to lay out again.
 */
using System;
using UnityEngine;
using CYTATOR.Syverio.Ergo;
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Layout;
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.MessageBox;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class LabelsWidget : AbstractRangeWidget<LabelGui>
    {
        [Header("Labels")]
        public LabelFactoryData FactoryData;

        [SerializeField] private LabelConfigurationPopup m_LabelConfigurationPrefab;

        /// <summary>
        /// Load keeps the caller's list itself, so later adds and removes change that list.
        /// </summary>
        private List<LabelLine> m_LabelLines = new();

        /// <summary>
        /// Time of the previous activation update; starts at 0.
        /// </summary>
        private float m_LastTime;

        /// <summary>
        /// Forward steps shorter than this count as continuous playback.
        /// </summary>
        private const float PROXIMITY_FRAME_TIME = 0.05f;

        private IEnumerable<LabelLineGui> LabelLinesGui => FactoryData.LabelsContainer.GetComponentsInDirectChildren<LabelLineGui>();

        public void Load(List<LabelLine> labelLines)
        {
            // Resetting must come first, since ResetWidget replaces the list that is assigned
            // next.
            ResetWidget();
            m_LabelLines = labelLines;
            foreach (var labelLine in labelLines)
            {
                LabelLineGui.Create(FactoryData, labelLine);
            }
        }

        public override void ResetWidget()
        {
            FactoryData.LabelsContainer.DestroyChildren();
            FactoryData.LabelLinesStack.content.DestroyChildren();
            m_LabelLines = new List<LabelLine>();
        }

        protected override void SetUpWidget()
        {
            var assessments = Enum.GetNames(typeof(Assessment));
            // One range prefab is expected per Assessment name, and none may be missing; a
            // mismatch is only logged.
            if (FactoryData.LabelRangesPrefabs.Length != assessments.Length || FactoryData.LabelRangesPrefabs.Contains(null))
            {
                Debug.LogError("LabelsWidget: missing range prefabs references into FactoryData.");
            }

            // Events are hooked only to singletons that exist; OnDestroy unhooks them under the
            // same checks.
            if (TakeManager.Exists)
            {
                var takeManager = TakeManager.Instance;
                takeManager.OnTakeUnloaded += ResetLabelsActivation;
                takeManager.Replayer.OnTimeUpdated += UpdateLabelsActivation;
            }

            if (StatisticsController.Exists)
            {
                var statsController = StatisticsController.Instance;
                statsController.OnTimeFrameAnalyzeReset += ResetLabelsActivation;
                statsController.OnTimeFrameAnalyzing += UpdateLabelsActivation;
            }

            // Keeps the row container at the same height as the scrolled header stack, so rows
            // stay beside their headers.
            FactoryData.LabelLinesStack.onValueChanged.AddListener(pos =>
            {
                var labelRectTransform = FactoryData.LabelsContainer;
                labelRectTransform.position = new Vector2(labelRectTransform.position.x, FactoryData.LabelLinesStack.content.position.y);
            });

            ContextMenu.AddMenuItem("Duplicate", OnContextMenuDuplicate);

            base.SetUpWidget();
        }

        protected override void OnDestroy()
        {
            if (TakeManager.Exists)
            {
                var takeManager = TakeManager.Instance;
                takeManager.OnTakeUnloaded -= ResetLabelsActivation;
                takeManager.Replayer.OnTimeUpdated -= UpdateLabelsActivation;
            }

            if (StatisticsController.Exists)
            {
                var statsController = StatisticsController.Instance;
                statsController.OnTimeFrameAnalyzeReset -= ResetLabelsActivation;
                statsController.OnTimeFrameAnalyzing -= UpdateLabelsActivation;
            }

            base.OnDestroy();
        }

        public static LabelsWidget FindFrom(Component component)
        {
            return component.GetComponentInParent<LabelsWidget>();
        }

        public void OpenLabelCreationPopup()
        {
            PopupManager.OpenCustomInteractablePopup(m_LabelConfigurationPrefab).SetUpLabelCreator(this);
        }

        public void OpenLabelEditionPopup(LabelLineGui labelLineGui)
        {
            PopupManager.OpenCustomInteractablePopup(m_LabelConfigurationPrefab).SetUpLabelEditor(this, labelLineGui);
        }

        public void AddLabelLine(LabelLineGui labelLineGui)
        {
            m_LabelLines.Add(labelLineGui.RangeLine);
            UpdateLabelsUI();
            SetScrollToBottom();
        }

        public void RemoveLabelLine(LabelLineGui labelLineGui)
        {
            m_LabelLines.Remove(labelLineGui.RangeLine);
            labelLineGui.Destroy();
            UpdateLabelsUI();
        }

        public void UpdateLabelsActivation(float time)
        {
            // With a last time of 2.00, a time of 2.03 updates each line incrementally. A time of
            // 2.05, or a seek back to 1.99, recomputes status from scratch.
            if (time >= m_LastTime && time < m_LastTime + PROXIMITY_FRAME_TIME)
            {
                foreach (var labelLine in m_LabelLines)
                {
                    labelLine.UpdateNextStatus(time);
                }
            }
            else
            {
                foreach (var labelLine in m_LabelLines)
                {
                    labelLine.UpdateStatus(time);
                }
            }

            m_LastTime = time;
        }

        public override void SetTabActive(bool active)
        {
            FactoryData.LabelLinesStack.gameObject.SetActive(active);
            foreach (var labelLineGui in LabelLinesGui)
            {
                // Ranges show only if the line is shown and either the tab is active or the line
                // is locked, so locked lines stay visible on other tabs.
                labelLineGui.ShowRanges(labelLineGui.RangeLine.Shown && (active || labelLineGui.RangeLine.Locked));
            }
        }

        private void ResetLabelsActivation()
        {
            m_LabelLines.ForEach(labelLine => labelLine.ResetStatus());
        }

        /// <summary>
        /// Refreshes statistics, then fits the header stack at once so the new row count is laid
        /// out without waiting.
        /// </summary>
        private void UpdateLabelsUI()
        {
            StatisticsController.Instance.UpdateFromLabel();
            if (FactoryData.LabelLinesStack.content.TryGetComponent<VerticalLayoutSizeFitter>(out var sizeFitter))
            {
                sizeFitter.ForceFitSizeImmediate();
            }
            else
            {
                Debug.LogError("LabelsWidget: missing VerticalLayoutSizeFitter component in label stack.");
            }
        }

        private void SetScrollToBottom()
        {
            var stackPanel = FactoryData.LabelLinesStack.content;
            var viewHeight = FactoryData.LabelLinesStack.viewport.rect.height;
            // Sets the content's local y to its height minus the viewport height. For example, 500
            // minus 200 gives 300.
            stackPanel.localPosition = new Vector2(0, stackPanel.rect.height - viewHeight);
        }

        private void OnContextMenuDuplicate(UnityEngine.Object range)
        {
            (range as LabelGui).Duplicate(FactoryData);
        }

        protected override void OnContextMenuRemove(UnityEngine.Object range)
        {
            var cancelText = InteractablePopupWindow.DEFAULT_CANCEL_TEXT;
            // Asks before removing. A line left with no ranges is removed entirely, which also
            // refreshes statistics; otherwise only statistics are refreshed.
            PopupManager.OpenMessageBox("Do you really want to remove this range ?".Tr(), (MessageBoxArgs popup) =>
            {
                if (popup.Validated)
                {
                    var rangeGui = range as LabelGui;
                    if (rangeGui != null)
                    {
                        var labelLineGui = rangeGui.RangeLineGui;
                        labelLineGui.RemoveRange(rangeGui);
                        if (labelLineGui.RangeLine.Ranges.IsEmpty())
                        {
                            RemoveLabelLine(labelLineGui);
                        }
                        else
                        {
                            StatisticsController.Instance.UpdateFromLabel();
                        }
                    }
                }
            }, PopupType.Warning, "REMOVE".Tr(), cancelText);
        }

        protected override void OnContextMenuEdit(UnityEngine.Object range)
        {
            // Edits the whole line that owns the clicked range.
            OpenLabelEditionPopup((range as LabelGui).RangeLineGui);
        }
    }
}
