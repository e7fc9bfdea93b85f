/*
 * A grid widget that hands reset, draw, update, show and hide to the IGridWidgetDrawer on the same
 * GameObject. SetUpWidget looks up the drawer and initializes it, and it logs an error if there is
 * none. ResetWidget looks the drawer up again if it is still null, so a reset before setup still
 * reaches it. Show and Hide run the base behaviour first.
 */
using CYTATOR.Syverio.Core;
using UnityEngine;

namespace CYTATOR.Syverio.Widgets
{
    [RequireComponent(typeof(IGridWidgetDrawer))]
    [AddComponentMenu("UI/Widget/Grid")]
    public class GridWidget : AbstractAxedWidget
    {
        public IGridWidgetDrawer GridWidgetDrawer { get; private set; }

        protected override void SetUpWidget()
        {
            base.SetUpWidget();

            GridWidgetDrawer = GetComponent<IGridWidgetDrawer>();

            if (GridWidgetDrawer != null)
            {
                GridWidgetDrawer.Initialize();
            }
            else
            {
                Debug.LogError("GridWidget : a IGridWidgetDrawer must be attached on this grid widget.");
            }
        }

        public override void ResetWidget()
        {
            if (GridWidgetDrawer == null)
            {
                GridWidgetDrawer = GetComponent<IGridWidgetDrawer>();
            }

            GridWidgetDrawer.ResetWidget();
        }

        public override void DrawWidget()
        {
            // DrawWidget, UpdateWidget, Show and Hide assume that a drawer was found. None of them
            // checks for null.
            GridWidgetDrawer.DrawWidget();
        }

        public override void UpdateWidget()
        {
            GridWidgetDrawer.UpdateWidget();
        }

        protected override void Show()
        {
            base.Show();
            GridWidgetDrawer.ShowWidget();
        }

        protected override void Hide()
        {
            base.Hide();
            GridWidgetDrawer.HideWidget();
        }
    }
}
