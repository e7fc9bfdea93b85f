/*
 * Lays a draggable range along the x axis, so DraggableRange's helpers read and write only x and
 * use the rect's width as size.
 */
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class HorizontalDraggableRange : DraggableRange
    {
        public override Vector3 Direction => Vector3.right;

        public override Vector3 RangeDirection(Vector3 vector, float value)
        {
            vector.x = value;
            return vector;
        }

        public override float RangeDirection(Vector3 vector)
        {
            return vector.x;
        }

        public override float RangeSize(RectTransform rt)
        {
            return rt.rect.width;
        }
    }
}
