/*
 * Builds one label row, made of a header and the range guis that sit on the timeline, from a
 * LabelLine model. It wires the header's show, lock, edit and remove controls back to that model.
 * After an insert or move that overlaps ranges, the model's range list is taken as correct: guis
 * whose range is no longer in it are destroyed and a merge pulse plays on the range that was
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using static CYTATOR.Syverio.UI.Popups.MessageBox;
using UnityEngine;
using UnityEngine.UI;
using TweenEngine;
using static CYTATOR.Syverio.Labeling.UI.LabelsWidget;

namespace CYTATOR.Syverio.Labeling.UI
{
    public class LabelLineGui : AbstractRangeLineGui<LabelLine, LabelLineGui, LabelGui, LabelHeader>
    {
        public static LabelLineGui Create(LabelFactoryData factoryData, LabelLine labelLine)
        {
            // The row and its header go into two separate containers. LabelsWidget keeps them
            // aligned vertically while scrolling.
            var gui = Instantiate(factoryData.LabelLineGuiPrefab, factoryData.LabelsContainer, false);
            gui.Header = Instantiate(factoryData.LabelLineHeaderPrefab, factoryData.LabelLinesStack.content, false);
            gui.Header.RangeName = labelLine.Name;
            gui.Header.Assessment.text = labelLine.Assessment.GetTranslation();
            gui.Header.ShowToggle.isOn = labelLine.Shown;
            gui.Header.ShowToggle.onValueChanged.AddListener(gui.Show);
            gui.Header.LockToggle.isOn = labelLine.Locked;
            gui.Header.LockToggle.onValueChanged.AddListener(gui.Lock);
            gui.Header.EditButton.onClick.AddListener(gui.OpenEditPopup);
            gui.Header.RemoveButton.onClick.AddListener(gui.OpenRemovePopup);
            gui.RangeLine = labelLine;
        
            // Creates a range gui for each range the model already holds.
            for (var i = 0; i < labelLine.Ranges.Count; ++i)
            {
                var range = labelLine.Ranges[i];
                LabelGui.Create(factoryData, gui, range);
            }
        
            return gui;
        }

        protected override void ProcessInsertRange(LabelGui rangeGui, InsertResult insertResult)
        {
            if (insertResult == InsertResult.RangesOverlapping)
            {
                // After a merge the model has dropped the absorbed ranges. Guis not matching a
                // remaining range are destroyed, and the set makes each lookup cheap.
                var rangeSet = new HashSet<TimeRange>(RangeLine.Ranges);
                foreach (var range in RangesComponents)
                {
                    if (!rangeSet.Contains(range.Range))
                    {
                        range.Destroy();
                    }
                }
                RunMergeAnimation(rangeGui.targetGraphic.transform);
            }
        }

        protected override void ProcessMoveRange(LabelGui rangeGui, InsertResult insertResult)
        {
            // A move that overlaps merges the same way as an insert.
            ProcessInsertRange(rangeGui, insertResult);
        }

        private void OpenEditPopup()
        {
            LabelsWidget.FindFrom(this).OpenLabelEditionPopup(this);
        }

        private void OpenRemovePopup()
        {
            var cancelText = InteractablePopupWindow.DEFAULT_CANCEL_TEXT;
            // The line is removed only if the warning box is validated.
            PopupManager.OpenMessageBox("Do you really want to remove this label ?".Tr(), (MessageBoxArgs popup) =>
            {
                if (popup.Validated)
                {
                    LabelsWidget.FindFrom(this).RemoveLabelLine(this);
                }
            }, PopupType.Warning, "REMOVE".Tr(), cancelText);
        }

        private void Lock(bool locked)
        {
            RangeLine.Locked = locked;
        }

        private void Show(bool shown)
        {
            // Stores the flag on the model, then applies it to every range gui.
            RangeLine.Shown = shown;
            ShowRanges(shown);
        }

        public void ShowRanges(bool shown)
        {
            foreach (var rangeGui in RangesComponents)
            {
                rangeGui.Show(shown);
            }
        }

        private void RunMergeAnimation(Transform transform)
        {
            // Stretches the range to 1.2 by 1.5 over 0.15 s, then bounces it back to normal size
            // over 0.35 s.
            transform.ScaleTween(new Vector3(1.2f, 1.5f, 1), 0.15f).SetEase(Ease.EaseOutCirc)
                .SetOnComplete(() => transform.ScaleTween(Vector3.one, 0.35f).SetEase(Ease.EaseOutBounce));
        }
    }
}
