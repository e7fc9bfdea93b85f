/*
 * Selectable that passes Unity drag events on to the shared AbscissaConfiguration. A drag start
 * computes the limits, each drag step processes the drag, and the drag end clears the state.
 * Dragging a locked range is cancelled.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Labeling.UI
{
    public abstract class AbstractRangeSelectable : Selectable, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public abstract AbstractRangeComponent RangeComponent { get; }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if(RangeComponent.Locked)
            {
                // Clearing pointerDrag stops the EventSystem from sending OnDrag and OnEndDrag to
                // this object for the current gesture.
                eventData.pointerDrag = null;
                return;
            }

            var dragLeftLimit = GetLeftBoundPosition();
            var dragRightLimit = GetRightBoundPosition();
            var rangeLineWidth = RangeComponent.RangeLineWidth;

            // The left limit is the smaller of the left bound and 0, and the right limit is the
            // larger of the right bound and the line width. For example, with a width of 500 and
            // bounds of -20 and 80, the limits are -20 and 500.
            RangeComponent.AbscissaConfiguration.BeginDrag(this, dragLeftLimit < 0 ? dragLeftLimit : 0, dragRightLimit > rangeLineWidth ? dragRightLimit : rangeLineWidth);
        }

        public abstract void OnPointerClick(PointerEventData eventData);

        public void OnDrag(PointerEventData eventData)
        {
            RangeComponent.AbscissaConfiguration.ProcessDrag();
        }

        public abstract void DragUpdate();

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            RangeComponent.AbscissaConfiguration.EndDrag();
        }

        public abstract float GetLeftBoundPosition();
        public abstract float GetRightBoundPosition();
    }
}
