/*
 * Draws the LineWidget's segment as a two-point VectorLine, converting First and Second to screen
 * coordinates on each update.
 */
using UnityEngine;
using CYTATOR.Syverio.Tools;
using System.Collections.Generic;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(LineWidget))]
    [AddComponentMenu("UI/Widget/Line Drawer")]
    public class LineWidgetDrawer : AbstractLineDrawer, ILineWidgetDrawer
    {
        public override float Width
        {
            get
            {
                return width;
            }

            set
            {
                // Negative widths are clamped to zero, and the stored width and the line's width
                // are set to the same value.
                lines.lineWidth = width = value < 0 ? 0 : value;
            }
        }

        public override void Initialize()
        {
            // The line starts with two placeholder points so that UpdateWidget can overwrite
            // indices 0 and 1 without adding any points.
            lines = new VectorLine("Line", new List<Vector2>(2) { Vector2.zero, Vector2.zero }, width);
            base.Initialize();
        }

        public override void UpdateWidget()
        {
            LineWidget lineWidget = GetComponent<LineWidget>();
            lines.points2[0] = lineWidget.ScreenCoordinates(lineWidget.First);
            lines.points2[1] = lineWidget.ScreenCoordinates(lineWidget.Second);
        }
    }
}
