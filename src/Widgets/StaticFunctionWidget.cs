/*
 * Samples a function across the horizontal axis into graph points and passes them to the graph
 * drawer. A null function is replaced by the constant zero. PointsToDraw is at least 2 and MinStep
 * is never negative.
 */
using UnityEngine;
using System;

namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Static Function")]
    public class StaticFunctionWidget : AbstractGraphWidget
    {
        const int DEFAULT_POINTS_NUMBER = 500;

        /// <summary>
        /// By default the function returns zero, so the graph is a flat line until Function is set.
        /// </summary>
        Func<float, float> function = a => 0;
        int pointsToDraw = DEFAULT_POINTS_NUMBER;

        /// <summary>
        /// Gets or sets the function to draw
        /// </summary>
        /// <value>The function.</value>
        public Func<float, float> Function
        {
            get
            {
                return function;
            }
            set
            {
                function = value ?? (a => 0);
            }
        }
        /// <summary>
        /// Gets or sets the points to draw.
        /// </summary>
        /// <value>The points to draw.</value>
        public int PointsToDraw
        {
            get
            {
                return pointsToDraw;
            }
            set
            {
                pointsToDraw = (value < 2) ? 2 : value;
            }
        }

        float minStep;
        /// <summary>
        /// Gets or sets the minimum tick between two points.
        /// </summary>
        /// <value>The minimum tick.</value>
        public float MinStep
        {
            get
            {
                return minStep;
            }
            set
            {
                minStep = (value < 0) ? 0 : value;
            }
        }

        public override void UpdateWidget()
        {
            Points.Clear();

            // The step spreads PointsToDraw samples over the axis range. For example, a range of
            // 10 with 11 points gives a step of 1, and a MinStep of 2 would widen it to 2.
            float tick = HorizontalAxis.Range / (PointsToDraw - 1);

            if (tick < minStep)
            {
                tick = minStep;
            }

            // The samples are aligned to multiples of the step, and both ends are always included.
            // With Min -2.5, Max 1.5 and a step of 1, the x values are -2.5, -2, -1, 0, 1 and 1.5.
            float currentX = Mathf.Ceil(HorizontalAxis.Min / tick) * tick;

            if (currentX != HorizontalAxis.Min)
            {
                AddPoint(HorizontalAxis.Min, function(HorizontalAxis.Min));
            }

            for (; currentX < HorizontalAxis.Max; currentX += tick)
            {
                AddPoint(currentX, function(currentX));
            }

            AddPoint(HorizontalAxis.Max, function(HorizontalAxis.Max));

            // The drawer is refreshed after every resample, so a change to Function or to the axes
            // only shows after UpdateWidget runs.
            GraphWidgetDrawer.UpdateWidget();
        }
    }
}
