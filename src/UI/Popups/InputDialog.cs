/*
 * A popup that shows a prompt and a text field, and returns the field's content in InputDialogArgs
 * on close, whatever the validated flag is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    public class InputDialog : InteractablePopupWindow
    {
        public class InputDialogArgs : InteractablePopupArgs
        {
            public string Input { get; set; }
        }

        public const int DEFAULT_INPUT_WIDTH = 340;
        public Text Text;
        public InputField Input;

        public virtual void Initialize(string text, string defaultInput = null, Action<InputDialogArgs> onClose = null, string validationButtonText = null, string cancelButtonText = null, int inputWidth = DEFAULT_INPUT_WIDTH, Action<InputField> inputFieldCustomizationCallback = null)
        {
            base.Initialize(args => onClose?.Invoke(args as InputDialogArgs), validationButtonText, cancelButtonText);
            Text.text = text;
            // The customization callback runs before the width and default text are applied. A
            // preferred width it sets is overwritten when a LayoutElement exists, and text it sets
            // is replaced by any non-blank default input.
            inputFieldCustomizationCallback?.Invoke(Input);
            var inputLayout = Input.GetComponent<LayoutElement>();
            if (inputLayout)
            {
                inputLayout.preferredWidth = inputWidth;
            }
            // A null, empty or whitespace-only default keeps the field's current text.
            if (!String.IsNullOrWhiteSpace(defaultInput))
            {
                Input.text = defaultInput;
            }
        }

        protected override InteractablePopupArgs GetPopupResult(bool validated)
        {
            return new InputDialogArgs()
            {
                Validated = validated,
                Input = Input.text
            };
        }
    }
}
