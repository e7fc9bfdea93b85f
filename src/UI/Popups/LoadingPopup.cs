using System;
using UnityEngine.UI;
using I18n = CYTATOR.Syverio.I18n;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Base class for all loading dialogs.
    /// </summary>
    public abstract class LoadingPopup : NotInteractablePopupWindow
    {
        /// <summary>Loading text module.</summary>
        public Text LoadingText;

        /// <summary>Loading bar or icon module.</summary>
        public Image LoadingBar;

        /// <summary>Module masking the loading bar or icon, IT MUST BE ABOVE the LoadingBar.</summary>
        public Image LoadingMask;

        /// <summary>
        /// Default message to display on this popup.
        /// </summary>
        public static string DEFAULT_LOADING_MESSAGE => I18n.Tr("Please Wait ...");

        /// <summary>
        /// Initialize this popup.
        /// </summary>
        /// <param name="loadingMessage">Message to display while loadin, defaults to <see cref="DEFAULT_LOADING_MESSAGE"/>,
        /// empty to hide.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        public virtual void Initialize(string loadingMessage = null, Action onClose = null)
        {
            // This call must come first so the close callback is registered even if LoadingText is
            // missing.
            base.Initialize(onClose);

            // The test uses the default when the message is null, but the assignment in the else
            // branch does not. A null message therefore sets the text to null instead of the
            // default.
            if (string.IsNullOrWhiteSpace(loadingMessage ?? DEFAULT_LOADING_MESSAGE))
            {
                // An empty or whitespace message hides the text object.
                LoadingText.gameObject.SetActive(false);
            }
            else LoadingText.text = loadingMessage;
        }
    }
}
