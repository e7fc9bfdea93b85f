/*
 * Drives the lower end of a draggable range. It keeps the value at least Bounds.MinRange below the
 * other handle and stops dragging MinRangeSpace short of that handle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class MinimumHandle : AbstractRangeHandle
    {
        public override float Value
        {
            get => value;
            set
            {
                float maxOtherValue = OtherHandle.Value - DraggableRange.Bounds.MinRange;
                // If the other handle leaves no room above Bounds.Minimum, the value is set to
                // Bounds.Minimum. Otherwise it is clamped between the minimum and the other value
                // less MinRange.
                this.value = (maxOtherValue <= DraggableRange.Bounds.Minimum) ? DraggableRange.Bounds.Minimum : Mathf.Clamp(value, DraggableRange.Bounds.Minimum, Mathf.Min(DraggableRange.Bounds.Maximum, maxOtherValue));

                UpdateHandle();
                InvokeOnValueChanged();
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            SetClampedPosition(DraggableRange, DraggableRange.GetScaledPosition(DraggableRange.DragArea), DraggableRange.GetScaledPosition(OtherHandle.DraggableRectTransform) - DraggableRange.MinRangeSpace);
            UpdateRange();
            UpdateValue();
            InvokeOnValueChanged();
        }

        public override void UpdateValue()
        {
            // The bar starts at this handle, so the bar's own local position gives the value.
            value = DraggableRange.PositionToValue(0, 0);
        }

        public override void UpdateHandle()
        {
            DraggableRange.SetScaledPosition(DraggableRectTransform, DraggableRange.ValueToPosition(value, 0));
            
            UpdateRange();
        }

        protected override void UpdateRange()
        {
            // The bar moves to the handle before resizing, so its length is measured from the new
            // start. The handle is then set to local 0.
            DraggableRange.SetScaledPosition(DraggableRange.DraggableRectTransform, DraggableRange.GetScaledPosition(transform));
            DraggableRange.UpdateRangeSize();
            DraggableRange.SetScaledLocalPosition(transform, 0);
        }
    }
}
