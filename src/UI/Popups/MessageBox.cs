using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    /// <summary>
    /// Simple message box popup.
    /// </summary>
    public class MessageBox : InteractablePopupWindow
    {
        /// <summary>Module displaying the message.</summary>
        public Text Text;

        /// <summary>Module for the icon (optional).</summary>
        public Image Icon;

        /// <summary>
        /// Initialize this popup.
        /// </summary>
        /// <param name="text">Text to display.</param>
        /// <param name="onClose">Callback invoked when the popup is closed.</param>
        /// <param name="sprite">Icon of the popup, null to hide.</param>
        /// <param name="color">Color of the icon, ignored if sprite is null.</param>
        /// <param name="validationButtonText">Text to use on the validation button, null to hide the button,
        /// by default will use <see cref="InteractablePopupWindow.DEFAULT_VALIDATION_TEXT"/>.</param>
        /// <param name="cancelButtonText">Text to use on the cancel button, null to hide the button, by
        /// default will use <see cref="InteractablePopupWindow.DEFAULT_CANCEL_TEXT"/>.</param>
        public virtual void Initialize(string text, Action<MessageBoxArgs> onClose = null,
            Sprite sprite = null, Color? color = null, string validationButtonText = null, string cancelButtonText = null)
        {
            // The adapter casts back to MessageBoxArgs; GetPopupResult below guarantees that type
            // for button and background closes.
            base.Initialize(args => onClose?.Invoke(args as MessageBoxArgs), validationButtonText, cancelButtonText);
            // Text and Icon are required; a prefab without them throws here.
            Text.text = text;

            // A null sprite hides the icon, and the colour is then ignored.
            if (sprite)
            {
                Icon.sprite = sprite;
                // Without a colour, the icon keeps the tint set on the prefab.
                if (color.HasValue)
                {
                    Icon.color = color.Value;
                }
            }
            else Icon.gameObject.SetActive(false);
        }

        /// <inheritdoc />
        protected override InteractablePopupArgs GetPopupResult(bool validated)
        {
            // Returning the derived args is what lets the cast in Initialize succeed.
            return new MessageBoxArgs
            {
                Validated = validated,
            };
        }

        /// <summary>
        /// Message box validation result args.
        /// </summary>
        public class MessageBoxArgs : InteractablePopupArgs
        {
        }
    }
}
