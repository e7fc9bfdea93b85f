/*
 * Lays a draggable range along the y axis, so DraggableRange's helpers read and write only y and
 * use the rect's height as size.
 */
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    public class VerticalDraggableRange : DraggableRange
    {
        public override Vector3 Direction => Vector3.up;

        public override Vector3 RangeDirection(Vector3 vector, float value)
        {
            vector.y = value;
            return vector;
        }

        public override float RangeDirection(Vector3 vector)
        {
            return vector.y;
        }

        public override float RangeSize(RectTransform rt)
        {
            return rt.rect.height;
        }
    }
}
