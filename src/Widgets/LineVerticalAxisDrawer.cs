/*
 * Rebuilds the vertical axis points. The baseline runs up the full size at x 0 for Left or at the
 * rect width otherwise. At each tick spacing, a horizontal tick 2 × TicksSize long crosses the
 * baseline. Points are added in pairs, one pair per segment.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Vertical Axis Drawer")]
    [RequireComponent(typeof(VerticalAxisWidget))]
    public class LineVerticalAxisDrawer : AbstractLineAxisWidgetDrawer
    {
        public override void UpdateWidget()
        {
            lines.points2.Clear();

            var widget = GetComponent<VerticalAxisWidget>();
            var offset = widget.AxisLocation == VerticalAxisWidget.Location.Left ? 0 : ((RectTransform)transform).rect.width;

            if (widget.DisplayAxis)
            {
                lines.points2.Add(new Vector2(offset, 0));
                lines.points2.Add(new Vector2(offset, widget.Size));
            }

            if (widget.DisplayTicks)
            {
                var pos = 0f;
                var space = widget.TicksSpacing;

                // Example: Size 100 with 3 ticks places ticks at y 0, 50 and 100.
                for (var c = 0; c < widget.TicksNumber; c++)
                {
                    lines.points2.Add(new Vector2(offset - widget.TicksSize, pos));
                    lines.points2.Add(new Vector2(offset + widget.TicksSize, pos));
                    pos += space;
                }
            }
        }
    }
}
