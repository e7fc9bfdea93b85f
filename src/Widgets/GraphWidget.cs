/*
 * A graph over a list of raw data points. Each added value is stored in Data and converted to a
 * local position at once, and UpdateWidget rebuilds all positions from Data against the current
 * axes.
 */
using UnityEngine;
using System.Collections.Generic;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Graph")]
    public class GraphWidget : AbstractGraphWidget
    {
        #region Fields
        [Header("Graph data")]
        public List<Vector2> Data = new List<Vector2>();
        #endregion

        #region Behaviour
        public void AddData(float x, float y)
        {
            Data.Add(new Vector2(x, y));
            AddPoint(x, y);
        }

        public void AddData(Vector2 point)
        {
            Data.Add(point);
            AddPoint(point);
        }

        public override void ClearPoints()
        {
            // Clears the raw data as well as the converted points, so the next update does not
            // bring them back.
            Data.Clear();
            base.ClearPoints();
        }

        public override void UpdateWidget()
        {
            Points.Clear();
            foreach (Vector2 point in Data)
            {
                AddPoint(point);
            }
            GraphWidgetDrawer.UpdateWidget();
        }
        #endregion
    }
}
