/*
 * Draws a graph widget's points as one continuous welded vector line built from the graph's Points
 * list.
 */
using UnityEngine;
using CYTATOR.Syverio.Tools;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Graph Drawer (Line)")]
    [RequireComponent(typeof(AbstractGraphWidget))]
    public class LineGraphWidgetDrawer : AbstractLineDrawer, IGraphWidgetDrawer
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
                lines.lineWidth = width = value < 0f ? 0f : value;
            }
        }

        public override void Initialize()
        {
            // Reads the graph's Points list, which must already exist. AbstractGraphWidget creates
            // it just before initializing its drawer.
            lines = new VectorLine("GraphLines", GetComponent<AbstractGraphWidget>().Points, width, LineType.Continuous, Joins.Weld);
            base.Initialize();
        }
        
        /// <summary>
        /// The graph widget refreshes Points, and this drawer keeps no other state to update.
        /// </summary>
        public override void UpdateWidget() { }
        #endregion
    }
}
