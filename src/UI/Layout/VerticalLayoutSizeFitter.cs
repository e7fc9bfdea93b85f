using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Layout
{
    /// <summary>
    /// Vertical layout that automatically adjust it's size to fit it's content.
    /// </summary>
    public class VerticalLayoutSizeFitter : VerticalLayoutGroup
    {
        /// <summary>
        /// True while an end-of-frame fit is pending, so that repeated layout passes queue only
        /// one.
        /// </summary>
        private bool dirty;
        /// <inheritdoc />
        public override void CalculateLayoutInputVertical()
        {
            // The base pass must run first so the preferred height read by FitWork is current.
            base.CalculateLayoutInputVertical();

            FitSize();
        }

        /// <summary>
        /// Make sure this element's size is fit to it's content.
        /// </summary>
        public void FitSize()
        {
            if (!dirty)
            {
                dirty = true;

                // The resize is deferred to the end of the frame, because resizing during the
                // layout calculation would dirty the layout again.
                MonoBehaviourExtension.StartEndOfFrameCoroutine(this, FitWork);
            }
        }

        private void FitWork()
        {
            rectTransform.SetSizeWithCurrentAnchors(
                UnityEngine.RectTransform.Axis.Vertical, GetTotalPreferredSize(1));
            dirty = false;
        }

        /// <summary>
        /// Recalculate the child layout groups and immediately fit size to the content of this element.
        /// </summary>
        public void ForceFitSizeImmediate()
        {
            // The pending flag is saved and restored around the call, since FitWork clears it
            // while a queued coroutine may still be outstanding.
            var wasDirty = dirty; // Make sure the container is considered clean

            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
            // Running the fit right after the forced rebuild uses the new preferred size in the
            // same frame.
            FitWork();

            dirty = wasDirty;
        }
    }
}
