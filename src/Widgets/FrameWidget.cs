/*
 * A widget whose drawing, updating and visibility are all forwarded to a frame drawer on the same
 * GameObject. The drawer is found and initialized during set-up.
 */
using UnityEngine;
namespace CYTATOR.Syverio.Widgets
{
    [AddComponentMenu("UI/Widget/Frame")]
    [RequireComponent(typeof(IFrameWidgetDrawer))]
    public class FrameWidget : AbstractWidget, IFrameWidget
    {
        #region Behaviour
        public IFrameWidgetDrawer FrameWidgetDrawer
        {
            get;
            private set;
        }

        protected override void SetUpWidget()
        {
            // A missing drawer is only logged, and set-up carries on.
            FrameWidgetDrawer = GetComponent<IFrameWidgetDrawer>();
            if (FrameWidgetDrawer != null)
            {
                FrameWidgetDrawer.Initialize();
            }
            else
            {
                Debug.LogError("FrameWidget : a IFrameWidgetDrawer must be attached on this frame widget.");
            }
        }

        public override void ResetWidget()
        {
            // Looks the drawer up again when a reset arrives before set-up has stored it.
            if (FrameWidgetDrawer == null)
            {
                FrameWidgetDrawer = GetComponent<IFrameWidgetDrawer>();
            }
            FrameWidgetDrawer.ResetWidget();
        }

        public override void DrawWidget()
        {
            FrameWidgetDrawer.DrawWidget();
        }

        public override void UpdateWidget()
        {
            FrameWidgetDrawer.UpdateWidget();
        }

        protected override void Show()
        {
            // Hidden is updated before the drawer is shown or hidden.
            base.Show();
            FrameWidgetDrawer.ShowWidget();
        }

        protected override void Hide()
        {
            base.Hide();
            FrameWidgetDrawer.HideWidget();
        }
        #endregion
    }
}
