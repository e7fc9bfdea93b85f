/*
 * Axis-driven widget that hosts range components and a required context menu whose Remove and Edit
 * items go to abstract handlers. It lays out every active range again whenever the horizontal axis
 * bounds change, and removes that subscription when destroyed.
 */
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.Widgets;
using UnityEngine;
using UnityEngine.Events;

namespace CYTATOR.Syverio.Labeling.UI
{
    [RequireComponent(typeof(Syverio.UI.ContextMenu))]
    public abstract class AbstractRangeWidget<TRangeGui> : AbstractAxedWidget
        where TRangeGui : AbstractRangeComponent
    {
        public abstract void SetTabActive(bool active);

        public Syverio.UI.ContextMenu ContextMenu => GetComponent<Syverio.UI.ContextMenu>();

        /// <summary>
        /// Without includeInactive, only active range components are returned.
        /// </summary>
        TRangeGui[] AllRangesGui { get => GetComponentsInChildren<TRangeGui>(); }

        protected override void SetUpWidget()
        {
            ContextMenu.AddMenuItem("Remove", OnContextMenuRemove);
            ContextMenu.AddMenuItem("Edit", OnContextMenuEdit);
            HorizontalAxis.OnBoundChanged += UpdateWidget;

            base.SetUpWidget();
        }

        public override void UpdateWidget()
        {
            foreach (var rangeGui in AllRangesGui)
            {
                rangeGui.UpdateRange();
            }
        }

        /// <summary>
        /// Nothing is drawn here; layout happens in UpdateWidget.
        /// </summary>
        public override void DrawWidget()
        {

        }

        protected abstract void OnContextMenuRemove(Object range);
        protected abstract void OnContextMenuEdit(Object range);

        protected override void OnDestroy()
        {
            HorizontalAxis.OnBoundChanged -= UpdateWidget;
            base.OnDestroy();
        }
    }
}
