/*
 * Graph widget base that stores plotted points as local positions and hands all drawing to a
 * drawer component on the same GameObject. SetUpWidget first sets up the axes, then creates the
 * point list and initializes the drawer, so the drawer can read Points during its own
 * initialization. Show schedules an end-of-frame update and draw before showing the drawer. Hide
 * clears the points and draws once before hiding.
 */
using UnityEngine;
using System.Collections.Generic;
namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(IGraphWidgetDrawer))]
    public abstract class AbstractGraphWidget : AbstractAxedWidget, IGraphWidget
    {
        #region Fields
        /// <summary>
        /// Holds converted local positions, not raw data. Subclasses rebuild it from their own data
        /// in UpdateWidget.
        /// </summary>
        internal List<Vector2> Points;
        #endregion

        #region Properties
        public IGraphWidgetDrawer GraphWidgetDrawer
        {
            get;
            private set;
        }
        #endregion

        #region Behaviour
        public virtual void AddPoint(float x, float y)
        {
            Points.Add(ScreenCoordinates(x, y));
        }

        public virtual void AddPoint(Vector2 point)
        {
            Points.Add(ScreenCoordinates(point));
        }

        public virtual void ClearPoints()
        {
            Points.Clear();
        }

        protected override void SetUpWidget()
        {
            base.SetUpWidget();
            // Created before the drawer is initialized, because the line graph drawer passes this
            // list to its VectorLine in Initialize.
            Points = new List<Vector2>();
            GraphWidgetDrawer = GetComponent<IGraphWidgetDrawer>();
            if (GraphWidgetDrawer != null)
            {
                GraphWidgetDrawer.Initialize();
            }
            else
            {
                Debug.LogError("AbstractGraphWidget : a IGraphWidgetDrawer must be attached on this graph widget.");
            }
        }
        
        /// <summary>
        /// Looks the drawer up again when a reset arrives before set-up has stored it.
        /// </summary>
        public override void ResetWidget()
        {
            if (GraphWidgetDrawer == null)
            {
                GraphWidgetDrawer = GetComponent<IGraphWidgetDrawer>();
            }
            GraphWidgetDrawer.ResetWidget();
        }

        public override void DrawWidget()
        {
            GraphWidgetDrawer.DrawWidget();
        }

        protected override void Show()
        {
            base.Show();
            LateUpdateDrawWidget();
            GraphWidgetDrawer.ShowWidget();
        }

        protected override void Hide()
        {
            // Emptying the points and drawing once leaves no old graph on screen when the widget
            // is shown again.
            Points.Clear();
            DrawWidget();
            base.Hide();
            GraphWidgetDrawer.HideWidget();
        }
        #endregion
    }
}
