/*
 * Drives the upper end of a draggable range. It keeps the value at least Bounds.MinRange above the
 * other handle and the position MinRangeSpace past it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class MaximumHandle : AbstractRangeHandle
    {
        public override float Value
        {
            get => value;
            set
            {
                float minOtherValue = OtherHandle.Value + DraggableRange.Bounds.MinRange;
                // If the bounds leave no room above the other handle, the value is set to
                // Bounds.Maximum. For example, with other handle 30, MinRange 10 and bounds
                // 0..100, setting 35 gives 40.
                this.value = (DraggableRange.Bounds.Maximum <= minOtherValue) ? DraggableRange.Bounds.Maximum : Mathf.Clamp(value, Mathf.Max(minOtherValue, DraggableRange.Bounds.Minimum), DraggableRange.Bounds.Maximum);
                
                UpdateHandle();
                InvokeOnValueChanged();
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            SetClampedPosition(DraggableRange, DraggableRange.GetScaledPosition(OtherHandle.DraggableRectTransform) + DraggableRange.MinRangeSpace, DraggableRange.GetScaledPosition(DraggableRange.DragArea) + DraggableRange.GetScaledSize(DraggableRange.DragArea));
            UpdateRange();
            UpdateValue();
            InvokeOnValueChanged();
        }

        public override void UpdateValue()
        {
            // Bar length beyond MinRangeSpace is what the range adds above MinRange. For example,
            // bar at 80, length 60 and MinRangeSpace 40 at 0.5 per unit give (80 + 20) * 0.5 + 10
            // = 60.
            value = DraggableRange.PositionToValue(DraggableRange.GetScaledSize(DraggableRange.DraggableRectTransform) - DraggableRange.MinRangeSpace, DraggableRange.Bounds.MinRange);
        }

        public override void UpdateHandle()
        {
            DraggableRange.SetScaledPosition(DraggableRectTransform, DraggableRange.ValueToPosition(value - DraggableRange.Bounds.MinRange, DraggableRange.MinRangeSpace));
            
            UpdateRange();
        }

        protected override void UpdateRange()
        {
            DraggableRange.UpdateRangeSize();
            // After the bar is resized, the handle goes to a local offset equal to the bar length.
            DraggableRange.SetScaledLocalPosition(transform, DraggableRange.GetScaledSize(DraggableRange.DraggableRectTransform));
        }
    }
}
