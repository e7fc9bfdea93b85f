/*
 * A widget that draws one segment between First and Second and hands reset, draw, update, show and
 * hide to the ILineWidgetDrawer on the same GameObject. SetUpWidget looks up and initializes the
 * drawer, logging an error if there is none. ResetWidget looks it up again if it is still null.
 * Show and Hide run the base behaviour first.
 */
using CYTATOR.Syverio.Core;
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(ILineWidgetDrawer))]
    [AddComponentMenu("UI/Widget/Line")]
    public class LineWidget : AbstractAxedWidget, ILineWidget
    {
        /// <summary>
        /// First and Second are given in the widget's axis units. LineWidgetDrawer converts them
        /// with ScreenCoordinates on every update.
        /// </summary>
        [Header("Segment")]
        public Vector2 First = Vector2.zero;
        public Vector2 Second = Vector2.zero;
        public ILineWidgetDrawer LineWidgetDrawer { get; private set; }

        protected override void SetUpWidget()
        {
            base.SetUpWidget();

            LineWidgetDrawer = GetComponent<ILineWidgetDrawer>();

            if (LineWidgetDrawer != null)
            {
                LineWidgetDrawer.Initialize();
            }
            else
            {
                Debug.LogError("LineWidget : a ILineWidgetDrawer must be attached on this line widget.");
            }
        }

        public override void ResetWidget()
        {
            // This lookup lets a reset that comes before SetUpWidget still reach the drawer.
            if (LineWidgetDrawer == null)
            {
                LineWidgetDrawer = GetComponent<ILineWidgetDrawer>();
            }

            LineWidgetDrawer.ResetWidget();
        }

        public override void DrawWidget()
        {
            // DrawWidget, UpdateWidget, Show and Hide assume that SetUpWidget found a drawer.
            LineWidgetDrawer.DrawWidget();
        }

        public override void UpdateWidget()
        {
            LineWidgetDrawer.UpdateWidget();
        }

        protected override void Show()
        {
            base.Show();
            LineWidgetDrawer.ShowWidget();
        }

        protected override void Hide()
        {
            base.Hide();
            LineWidgetDrawer.HideWidget();
        }
    }
}
