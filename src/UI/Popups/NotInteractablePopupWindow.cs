using System;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Base class for all popups which cannot be interacted with.
    /// </summary>
    public class NotInteractablePopupWindow : PopupWindow
    {
        /// <inheritdoc />
        public override void Initialize(Button background)
        {
            // Disabling the button stops background clicks from closing the popup, while the
            // background still shows.
            background.enabled = false;
        }

        /// <summary>
        /// Setup for this type of popup.
        /// </summary>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        public virtual void Initialize(Action onClose = null)
        {
            // Close args are dropped, since these popups have no result to report.
            OnClose += a => onClose?.Invoke();
        }

        /// <summary>
        /// Public so owners can close the popup, which cannot be closed by user input.
        /// </summary>
        public virtual void Close()
        {
            Close(null);
        }
    }
}
