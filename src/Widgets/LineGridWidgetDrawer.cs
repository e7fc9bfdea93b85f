/*
 * Draws a grid as separate line segments on one VectorLine. There is one horizontal segment per
 * vertical-axis tick and one vertical segment per horizontal-axis tick, each mapped to screen
 * space through the sibling GridWidget. UpdateWidget rebuilds the whole point list each time.
 */
using UnityEngine;
using CYTATOR.Syverio.Tools;
using System.Collections.Generic;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(GridWidget))]
    [AddComponentMenu("UI/Widget/Grid Drawer")]
    public class LineGridWidgetDrawer : AbstractLineDrawer, IGridWidgetDrawer
    {
        public override float Width
        {
            get
            {
                return width;
            }

            set
            {
                // Negative widths become zero. The cap length is half the width, so a width of 4
                // gives a cap of 2.
                width = value < 0 ? 0 : value;
                lines.lineWidth = width;
                lines.capLength = width / 2;
            }
        }

        public override void Initialize()
        {
            // With a Discrete line, each consecutive pair of points is an independent segment,
            // which is why UpdateWidget always adds points two at a time.
            lines = new VectorLine("GridLines", new List<Vector2>(), width, LineType.Discrete);
            base.Initialize();
        }

        public override void UpdateWidget()
        {
            lines.points2.Clear();

            GridWidget gridWidget = GetComponent<GridWidget>();

            // Horizontal lines
            float tickInterval = gridWidget.VerticalAxis.TicksInterval;
            float currentHeigth = gridWidget.VerticalAxis.Min;

            // Each tick adds a segment from the horizontal axis minimum to its maximum at the
            // current height. For example, Min 0, interval 10 and 3 ticks give lines at heights 0,
            // 10 and 20.
            for (int i = 0; i < gridWidget.VerticalAxis.TicksNumber; ++i)
            {
                lines.points2.Add(gridWidget.ScreenCoordinates(gridWidget.HorizontalAxis.Min, currentHeigth));
                lines.points2.Add(gridWidget.ScreenCoordinates(gridWidget.HorizontalAxis.Max, currentHeigth));
                currentHeigth += tickInterval;
            }

            // Vertical lines
            tickInterval = gridWidget.HorizontalAxis.TicksInterval;
            float currentLengh = gridWidget.HorizontalAxis.Min;

            // The same pattern runs along the horizontal axis, with each segment spanning the
            // vertical axis from Min to Max.
            for (int i = 0; i < gridWidget.HorizontalAxis.TicksNumber; ++i)
            {
                lines.points2.Add(gridWidget.ScreenCoordinates(currentLengh, gridWidget.VerticalAxis.Min));
                lines.points2.Add(gridWidget.ScreenCoordinates(currentLengh, gridWidget.VerticalAxis.Max));
                currentLengh += tickInterval;
            }
        }
    }
}
