/*
 * Base for UI elements dragged along one axis. Beginning a drag stores the offset from the pointer
 * to the element and sets IsDragged. SetClampedPosition adds that offset back to the pointer,
 * projects the result onto the range direction, and clamps it before the range places the element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class AbstractLinearRangeDraggable : Selectable, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Static, so all instances share one offset, and beginning a drag on any element
        /// overwrites it.
        /// </summary>
        static Vector3 mouseDeltaPosition;

        public RectTransform DraggableRectTransform;

        public bool IsDragged { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            if (!DraggableRectTransform)
                DraggableRectTransform = (RectTransform)transform;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            mouseDeltaPosition = DraggableRectTransform.position - Input.mousePosition;
            IsDragged = true;
        }

        public abstract void OnDrag(PointerEventData eventData);

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            IsDragged = false;
        }

        public void SetClampedPosition(DraggableRange draggableRange, float min, float max)
        {
            draggableRange.SetScaledPosition(DraggableRectTransform, Mathf.Clamp(draggableRange.RangeDirection(Vector3.Project(Input.mousePosition + mouseDeltaPosition, draggableRange.Direction)), min, max));
        }
    }
}
