/*
 * Generic range component bound to the line GUI found among its parents, with one selected range
 * shared by all instances of the same constructed type. It handles selection, highlighting and
 * moves. PrepareMove asks the line to save a rollback and swaps in a clone for the drag. ApplyMove
 * hands the moved range back to the line and selects it.
 */
using CYTATOR.Syverio.Widgets;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling.UI
{
    public abstract class AbstractRangeGui<TRangeLine, TRangeLineGui, TRangeGui> : AbstractRangeComponent
        where TRangeLine : AbstractRangeLine
        where TRangeLineGui : MonoBehaviour, IRangeLineGui<TRangeLine, TRangeGui>
        where TRangeGui : AbstractRangeComponent
    {
        public TRangeLineGui RangeLineGui
        {
            get
            {
                // The line GUI is looked up again on every access.
                return GetComponentInParent<TRangeLineGui>();
            }
        }

        /// <summary>
        /// The property is static per constructed generic type, so, for example, all LabelGui
        /// instances share a single selection.
        /// </summary>
        protected static TRangeGui SelectedRange { get; set; }
        protected override bool IsSelected { get { return this == SelectedRange; } }
        protected abstract TRangeGui ThisConcreteRange { get; }

        public virtual IRangeManagerGui<TRangeGui> MoveLineGui
        {
            get
            {
                return RangeLineGui;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (IsSelected)
            {
                // Disabling the selected range clears the selection.
                DeselectRange();
            }
        }

        protected void SetUp(TRangeLineGui rangeLineGui, TimeRange timeRange, Color color, AbscissaConfiguration abscissaConfiguration)
        {
            // SetUp runs only once, and a non-null RectTransform marks a component that is already
            // set up.
            if (RectTransform != null)
            {
                return;
            }

            // The configuration and the RectTransform are set before Range, because assigning
            // Range lays the component out at once using both.
            SetUp(abscissaConfiguration);

            RectTransform = transform as RectTransform;
            Range = timeRange;
            Name = rangeLineGui.RangeLine.Name;
            Color = color;
        }

        public override void PrepareMove()
        {
            // Moving the component to the last sibling draws it above the other ranges while it is
            // dragged.
            transform.SetAsLastSibling();
            // The drag works on a clone, so the line's model is unchanged until MoveRange is
            // called.
            Range = MoveLineGui.InitiateMoveRange(ThisConcreteRange);
        }

        public override void ApplyMove()
        {
            MoveLineGui.MoveRange(ThisConcreteRange);
            if (SelectedRange != this)
                SelectRange();
        }

        public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            HighlightRange();
        }

        public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            UnhighlightRange();
        }

        protected abstract void HighlightRange();
        protected abstract void UnhighlightRange();

        public override void SelectRange()
        {
            // Unity's bool conversion is false for both null and destroyed objects.
            if (SelectedRange)
            {
                SelectedRange.DeselectRange();
            }

            SelectedRange = ThisConcreteRange;
        }

        public override void DeselectRange()
        {
            SelectedRange = null;
        }

        public override void SwitchSelection()
        {
            if (SelectedRange == this)
            {
                DeselectRange();
                return;
            }

            SelectRange();
        }
    }
}
