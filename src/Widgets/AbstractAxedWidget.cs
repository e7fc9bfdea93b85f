/*
 * Base for widgets that plot values against a horizontal and a vertical axis, turning axis values
 * into local positions through the two axis widgets.
 */
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    public abstract class AbstractAxedWidget : AbstractWidget
    {
        #region Fields
        [Header("Axes")]
        public HorizontalAxisWidget HorizontalAxis;
        public VerticalAxisWidget VerticalAxis;
        #endregion

        #region Behaviour
        /// <summary>
        /// Falls back to axis components on the same GameObject when none are assigned. Both axes
        /// must resolve, since Initialize is called on each of them.
        /// </summary>
        protected override void SetUpWidget()
        {
            if (!HorizontalAxis)
            {
                HorizontalAxis = GetComponent<HorizontalAxisWidget>();
            }
            if (!VerticalAxis)
            {
                VerticalAxis = GetComponent<VerticalAxisWidget>();
            }
            HorizontalAxis.Initialize();
            VerticalAxis.Initialize();
        }

        public Vector2 ScreenCoordinates(Vector2 point)
        {
            // Maps each coordinate through its own axis, so an (x, y) pair in axis units becomes a
            // local position inside the widget. The struct is a copy, so the caller's vector is
            // unchanged.
            point.Set(HorizontalAxis.AxisValueToLocalPosition(point.x), VerticalAxis.AxisValueToLocalPosition(point.y));
            return point;
        }

        public Vector2 ScreenCoordinates(float x, float y)
        {
            return ScreenCoordinates(new Vector2(x, y));
        }
        #endregion
    }
}
