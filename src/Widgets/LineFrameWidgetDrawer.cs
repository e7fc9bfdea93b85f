/*
 * Draws the frame widget's outline as a vector-line rectangle sized to its RectTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using CYTATOR.Syverio.Tools;
namespace CYTATOR.Syverio.Widgets
{
    /// <summary>
    /// Classical implementation of a frame.
    /// Draws a rectangle.
    /// </summary>
    [AddComponentMenu("UI/Widget/Frame Drawer")]
    [RequireComponent(typeof(FrameWidget))]
    public class LineFrameWidgetDrawer : AbstractLineDrawer, IFrameWidgetDrawer
    {
        #region Framework
        public override float Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value < 0f ? 0f : value;
                lines.lineWidth = width;
                // Negative widths are clamped to zero first, and the cap length is half the width,
                // e.g. 1 for a width of 2.
                lines.capLength = width / 2f;
            }
        }

        public override void Initialize()
        {
            // A new line with room for eight points is created on every Initialize, including
            // after a reset.
            lines = new VectorLine("FrameLines", new List<Vector2>(8), width);
            base.Initialize();
        }
      
        public override void UpdateWidget()
        {
            RectTransform rectTransform = (RectTransform)transform;
            // The rectangle starts at the local origin and takes the current rect size, so it
            // follows layout changes on each update.
            lines.MakeRect(new Rect(0, 0, rectTransform.rect.width, rectTransform.rect.height));
        }
        #endregion
    }
}
