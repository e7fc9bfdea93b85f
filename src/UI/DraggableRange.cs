/*
 * Maps two float values onto a bar that can be dragged along one axis of a drag area, with a
 * MinimumHandle and a MaximumHandle at its ends. Subclasses pick the axis through RangeDirection
 * and RangeSize, and every position and size helper here reads or writes only that axis, scaled by
 * lossyScale. Handles read values from positions through PositionToValue and place themselves from
 * values through ValueToPosition. Any Bounds change recomputes MinRangeSpace and reapplies both
 * values.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class DraggableRange : AbstractLinearRangeDraggable
    {
        public RectTransform DragArea;
        public DraggableRangeBounds Bounds;
        public MinimumHandle MinimumHandle;
        public MaximumHandle MaximumHandle;

        public event Action<float, float> OnBoundsChanged;
        
        public abstract float RangeDirection(Vector3 vector);
        public abstract Vector3 RangeDirection(Vector3 vector, float value);
        public abstract float RangeSize(RectTransform rt);

        public abstract Vector3 Direction { get; }
        /// <summary>
        /// Length along the axis that the bar takes when the range equals Bounds.MinRange: both
        /// handle sizes plus MinRange's share of the rest of the area. Only UpdateDraggableRange
        /// sets it.
        /// </summary>
        public float MinRangeSpace { get; private set; }

        public float Range => MaximumHandle.Value - MinimumHandle.Value;

        public override void OnDrag(PointerEventData eventData)
        {
            // Keeps the whole bar inside the drag area: its start may run from the area's start to
            // the area's end minus the bar's own length.
            SetClampedPosition(this, GetScaledPosition(DragArea), GetScaledPosition(DragArea) + GetScaledSize(DragArea) - GetScaledSize(DraggableRectTransform));
            MinimumHandle.UpdateValue();
            MaximumHandle.UpdateValue();
            OnBoundsChanged?.Invoke(MinimumHandle.Value, MaximumHandle.Value);
        }

        protected override void Awake()
        {
            base.Awake();

            if (DragArea && !Bounds)
            {
                Bounds = DragArea.GetComponent<DraggableRangeBounds>();
            }

            if (Bounds)
            {
                Bounds.OnBoundChange += UpdateDraggableRange;
            }
            else
            {
                Debug.LogError($"Missing link(s) on {nameof(DraggableRange)} object.");
            }
        }

        protected override void Start()
        {
            base.Start();

            // With a zero pivot the bar's position is its start edge, which PositionToValue and
            // MinimumHandle.UpdateRange rely on.
            DraggableRectTransform.pivot = Vector2.zero;

            UpdateDraggableRange();
        }

        public float PositionToValue(float positionOffset = 0, float valueOffset = 0)
        {
            // The movable track is the area size minus MinRangeSpace and covers MaxUnselectedRange
            // in value. For example, area 220, MinRangeSpace 40 and bounds 0 to 100 with MinRange
            // 10 give 90 / 180 = 0.5 per unit, so a bar at local 80 reads 40.
            return Bounds.Minimum + valueOffset + (GetScaledLocalPosition(DraggableRectTransform) + positionOffset) * ((GetScaledSize(DragArea) == MinRangeSpace) ? 1f : Bounds.MaxUnselectedRange / ((GetScaledSize(DragArea) - MinRangeSpace)));
        }

        public float ValueToPosition(float valueOffset = 0, float positionOffset = 0)
        {
            // valueOffset is the value to place, and the result is a world coordinate along the
            // axis. With the numbers above, value 40 lands 80 units past the area's start.
            return GetScaledPosition(DragArea) + positionOffset + (valueOffset - Bounds.Minimum) * ((Bounds.MaxUnselectedRange == 0) ? 1f : (GetScaledSize(DragArea) - MinRangeSpace) / Bounds.MaxUnselectedRange);
        }

        public float GetScaledPosition(Transform t)
        {
            return RangeDirection(t.position);
        }
        public float GetScaledLocalPosition(Transform t)
        {
            return RangeDirection(t.localPosition) * RangeDirection(t.lossyScale);
        }
        public float GetScaledSize(RectTransform rt)
        {
            return RangeSize(rt) * RangeDirection(rt.lossyScale);
        }
        
        public void SetScaledPosition(Transform t, float position)
        {
            t.position = RangeDirection(t.position, position);
        }
        public void SetScaledLocalPosition(Transform t, float localPosition)
        {
            t.localPosition = RangeDirection(t.localPosition, localPosition / RangeDirection(t.lossyScale));
        }
        public void SetScaledSize(RectTransform rt, float size)
        {
            rt.sizeDelta = RangeDirection(rt.sizeDelta, size / RangeDirection(rt.lossyScale));
        }

        public void UpdateRangeSize()
        {
            SetScaledSize(DraggableRectTransform, GetScaledPosition(MaximumHandle.transform) - GetScaledPosition(MinimumHandle.transform));
        }

        public void UpdateDraggableRange()
        {
            float minHandleSize = GetScaledSize(MinimumHandle.DraggableRectTransform), maxHandleSize = GetScaledSize(MaximumHandle.DraggableRectTransform);

            // For example, area 220, handles 10 each, Range 100 and MinRange 10 give 10 * 200 /
            // 100 + 20 = 40.
            MinRangeSpace = (Mathf.Clamp(Bounds.MinRange, 0, Bounds.Range) * (GetScaledSize(DragArea) - (minHandleSize + maxHandleSize)) / Bounds.Range) + (minHandleSize + maxHandleSize);

            // Reassigning each value reruns the clamping setters and moves the handles to the new
            // bounds and spacing.
            MinimumHandle.Value = MinimumHandle.Value;
            MaximumHandle.Value = MaximumHandle.Value;
        }

        public void OffsetRange(float dataOffset)
        {
            float min = MinimumHandle.Value + dataOffset;
            float max = MaximumHandle.Value + dataOffset;

            // A shift past a bound is clamped as a block, so the width stays the same. For
            // example, 20..40 in 0..100 shifted by -30 becomes 0..20.
            if(min < Bounds.Minimum)
            {
                min = Bounds.Minimum;
                max = Bounds.Minimum + Range;
            }
            if(max > Bounds.Maximum)
            {
                min = Bounds.Maximum - Range;
                max = Bounds.Maximum;
            }

            // Moving up, the maximum is set first, or the minimum is clamped below the old maximum.
            if (dataOffset > 0)
                MaximumHandle.Value = max;
            MinimumHandle.Value = min;
            if (dataOffset <= 0)
                MaximumHandle.Value = max;
        }
    }
}
