/*
 * Rebuilds the horizontal axis points. The baseline runs across the full size at y 0 for Bottom or
 * at the rect height for Top. At each tick spacing, a vertical tick 2 × TicksSize long crosses the
 * baseline. Points are added in pairs, one pair per segment.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Horizontal Axis Drawer")]
    [RequireComponent(typeof(HorizontalAxisWidget))]
    public class LineHorizontalAxisDrawer : AbstractLineAxisWidgetDrawer
    {
        public override void UpdateWidget()
        {
            lines.points2.Clear();

            var widget = GetComponent<HorizontalAxisWidget>();
            var offset = widget.AxisLocation == HorizontalAxisWidget.Location.Bottom ? 0 : ((RectTransform)transform).rect.height;

            if (widget.DisplayAxis)
            {
                lines.points2.Add(new Vector2(0, offset));
                lines.points2.Add(new Vector2(widget.Size, offset));
            }

            if (widget.DisplayTicks)
            {
                var pos = 0f;
                var space = widget.TicksSpacing;

                // Example: Size 200 with 5 ticks places ticks at x 0, 50, 100, 150 and 200.
                for (var c = 0; c < widget.TicksNumber; c++)
                {
                    lines.points2.Add(new Vector2(pos, offset - widget.TicksSize));
                    lines.points2.Add(new Vector2(pos, offset + widget.TicksSize));
                    pos += space;
                }
            }
        }
    }
}
