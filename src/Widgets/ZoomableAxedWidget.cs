/*
 * A composite whose axes are driven by draggable range bars. Set-up subscribes to both axes'
 * bound-change events, so every bound change updates and redraws all components and the axes. Show
 * connects handle movements and range changes on the bars to the axes' minimum, maximum and
 * bounds. Hide disconnects them before the base hide, so the bars only move the axes while the
 * widget is visible.
 */
using UnityEngine;
using CYTATOR.Syverio.UI;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Zoomable")]
    public class ZoomableAxedWidget : AxedCompositeWidget
    {
        #region Fields
        [Header("Zoom bars")]
        public HorizontalDraggableRange HorizontalZoom;
        public VerticalDraggableRange VerticalZoom;
        #endregion

        #region Behaviour
        protected override void SetUpWidget()
        {
            base.SetUpWidget();
            // Only an error log when both bars are missing; a single bar is enough.
            if (!VerticalZoom && !HorizontalZoom)
            {
                Debug.LogError("ZoomableAxedWidget : no draggable range is specified.");
            }
            // Subscribed once during set-up rather than on show, so bound changes trigger a redraw
            // even while the widget is hidden.
            HorizontalAxis.OnBoundChanged += UpdateDrawComponents;
            VerticalAxis.OnBoundChanged += UpdateDrawComponents;
        }

        /// <summary>
        /// Each handler sends one handle's value to one bound: the vertical bar's handles set the
        /// vertical axis, and the horizontal bar's handles set the horizontal axis.
        /// </summary>
        private void UpdateMinOrdinate(float value)
        {            
            VerticalAxis.Min = value;
        }
        
        private void UpdateMaxOrdinate(float value)
        {            
            VerticalAxis.Max = value;
        }
        
        private void UpdateMinAbscissa(float value)
        {            
            HorizontalAxis.Min = value;
        }
        
        private void UpdateMaxAbscissa(float value)
        {            
            HorizontalAxis.Max = value;
        }

        public override void UpdateComponents()
        {
            // The axes are updated after the components, and DrawComponents likewise draws them
            // after the components.
            base.UpdateComponents();
            HorizontalAxis.UpdateWidget();
            VerticalAxis.UpdateWidget();
        }

        public override void DrawComponents()
        {
            base.DrawComponents();
            HorizontalAxis.DrawWidget();
            VerticalAxis.DrawWidget();
        }

        protected override void Show()
        {
            base.Show();
            // Show runs only on a switch from hidden to visible, so these subscriptions are added
            // once per show and removed again in Hide.
            if (VerticalZoom)
            {
                VerticalZoom.MinimumHandle.OnValueChanged += UpdateMinOrdinate;
                VerticalZoom.MaximumHandle.OnValueChanged += UpdateMaxOrdinate;
                // Method-group delegates for the same method on the same axis compare equal, so
                // the matching removal in Hide detaches this one.
                VerticalZoom.OnBoundsChanged += VerticalAxis.SetBounds;
            }
            if (HorizontalZoom)
            {
                HorizontalZoom.MinimumHandle.OnValueChanged += UpdateMinAbscissa;
                HorizontalZoom.MaximumHandle.OnValueChanged += UpdateMaxAbscissa;
                HorizontalZoom.OnBoundsChanged += HorizontalAxis.SetBounds;
            }
        }

        protected override void Hide()
        {
            if (VerticalZoom)
            {
                VerticalZoom.MinimumHandle.OnValueChanged -= UpdateMinOrdinate;
                VerticalZoom.MaximumHandle.OnValueChanged -= UpdateMaxOrdinate;
                VerticalZoom.OnBoundsChanged -= VerticalAxis.SetBounds;
            }
            if (HorizontalZoom)
            {
                HorizontalZoom.MinimumHandle.OnValueChanged -= UpdateMinAbscissa;
                HorizontalZoom.MaximumHandle.OnValueChanged -= UpdateMaxAbscissa;
                HorizontalZoom.OnBoundsChanged -= HorizontalAxis.SetBounds;
            }
            base.Hide();
        }
        #endregion
    }
}
