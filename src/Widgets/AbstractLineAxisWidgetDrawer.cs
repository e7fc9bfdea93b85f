/*
 * Base for line-based axis drawers. It creates a discrete VectorLine, in which each pair of points
 * forms its own segment, and keeps Width non-negative on the line.
 */
using CYTATOR.Syverio.Tools;
using System.Collections.Generic;

namespace CYTATOR.Syverio.Widgets
{
    [UnityEngine.RequireComponent(typeof(AbstractAxisWidget))]
    public abstract class AbstractLineAxisWidgetDrawer : AbstractLineDrawer, IAxisWidgetDrawer
    {
        public override float Width
        {
            get => width;
            set => lines.lineWidth = width = value < 0 ? 0 : value;
        }

        public override void Initialize()
        {
            lines = new VectorLine("AxisLines", new List<UnityEngine.Vector2>(), width, LineType.Discrete);
            base.Initialize();
        }
    }
}
