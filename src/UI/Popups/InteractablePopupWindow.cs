using CYTATOR.Syverio.UI.Popups;
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using I18n = CYTATOR.Syverio.I18n;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Base class for all popups which can be interacted with.
    /// </summary>
    public class InteractablePopupWindow : PopupWindow
    {
        /// <summary>
        /// Module containing the validation button, to validate the popup and close it.
        /// </summary>
        public Button ValidationButton;

        /// <summary>
        /// Module containing the cancel button, to close the popup without validation.
        /// </summary>
        public Button CancelButton;

        /// <summary>
        /// Default text to use on the validation button.
        /// </summary>
        public static string DEFAULT_VALIDATION_TEXT => I18n.Tr("OK");

        /// <summary>
        /// Default text to user on the cancel button.
        /// </summary>
        public static string DEFAULT_CANCEL_TEXT => I18n.Tr("CANCEL");

        /// <summary>
        /// Setup the background button to close the popup.
        /// </summary>
        /// <param name="background">Background button.</param>
        public override void Initialize(Button background)
        {
            // Any click on the background closes the popup as a cancellation, so it reports the
            // same result as the cancel button.
            background.onClick.AddListener(() => Close(GetPopupResult(false)));
        }

        /// <summary>
        /// Setup for this type of popup.
        /// </summary>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <param name="validationButtonText">Text to use on the validation button, null to hide the button,
        /// by default will use <see cref="DEFAULT_VALIDATION_TEXT"/>.</param>
        /// <param name="cancelButtonText">Text to use on the cancel button, null to hide the button, by
        /// default will use <see cref="DEFAULT_CANCEL_TEXT"/>.</param>
        public virtual void Initialize(Action<InteractablePopupArgs> onClose = null,
            string validationButtonText = null, string cancelButtonText = null)
        {
            // Each call adds another handler to OnClose, so a popup initialized twice invokes the
            // callback twice. A result that is not an InteractablePopupArgs reaches the callback
            // as null.
            OnClose += a => onClose?.Invoke(a as InteractablePopupArgs);

            // Both buttons are optional modules; a prefab without them can only be closed through
            // the background or from code.
            if (ValidationButton)
            {
                ValidationButton.onClick.AddListener(() => Close(GetPopupResult(true)));

                // Only the first Text found under the button is relabelled; a button without a
                // Text keeps whatever label the prefab has.
                var validationText = ValidationButton.GetComponentInChildren<Text>();
                if (validationText)
                {
                    // A null, empty or whitespace label falls back to the default text here, so
                    // the validation button is never hidden by this method.
                    validationText.text = string.IsNullOrWhiteSpace(validationButtonText) ? DEFAULT_VALIDATION_TEXT :
                        validationButtonText;
                }
            }

            if (CancelButton)
            {
                CancelButton.onClick.AddListener(() => Close(GetPopupResult(false)));

                // Unlike the validation button, a null label hides the cancel button entirely,
                // while an empty or whitespace label shows the default text.
                if (cancelButtonText == null) CancelButton.gameObject.SetActive(false);
                else
                {
                    var cancelText = CancelButton.GetComponentInChildren<Text>();
                    if (cancelText) cancelText.text = string.IsNullOrWhiteSpace(cancelButtonText) ?
                        DEFAULT_CANCEL_TEXT : cancelButtonText;
                }
            }
        }

        /// <summary>
        /// Generate a popup result args depending on the validation value.
        /// </summary>
        /// <param name="validated">Does the close operation validate the popup or cancelled it.</param>
        /// <returns>Popup result args.</returns>
        protected virtual InteractablePopupArgs GetPopupResult(bool validated)
        {
            // Subclasses override this so the callback receives their own args type; the base
            // version carries only the validated flag.
            return new InteractablePopupArgs
            {
                Validated = validated
            };
        }

        /// <summary>
        /// Popup validation result args.
        /// </summary>
        public class InteractablePopupArgs : PopupArgs
        {
            /// <summary>True if the popup got validated, cancelled otherwise.</summary>
            public bool Validated { get; set; }
        }
    }
}
