/*
 * A message box with a third button, giving a three-valued result. Results built through
 * GetPopupResult copy the validated flag into ComplexValidated. The third button closes directly
 * with ComplexValidated null and Validated false, so callers can tell all three outcomes apart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    public class ComplexMessageBox : MessageBox
    {
        public class ComplexMessageBoxArgs : MessageBoxArgs
        {
            public bool? ComplexValidated { get; set; }
        }

        public Button ThirdButton;

        public virtual void Initialize(string text, string validationButtonText, string cancelButtonText, string thirdButtonText, Action<ComplexMessageBoxArgs> onClose = null, Sprite sprite = null, Color? color = null)
        {
            base.Initialize(text, args => onClose?.Invoke(args as ComplexMessageBoxArgs), sprite, color, validationButtonText, cancelButtonText);
            ThirdButton.onClick.AddListener(delegate
            {
                Close(new ComplexMessageBoxArgs()
                {
                    Validated = false,
                    ComplexValidated = null
                });
            });
            // A null label is shown as empty text.
            ThirdButton.GetComponentInChildren<Text>().text = (thirdButtonText ?? "");
        }

        protected override InteractablePopupArgs GetPopupResult(bool validated)
        {
            return new ComplexMessageBoxArgs()
            {
                Validated = validated,
                ComplexValidated = validated
            };
        }
    }
}
