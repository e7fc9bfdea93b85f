/*
 * A popup that lets the user pick one swatch among the Button children of Colors, and returns the
 * chosen swatch's Image color when closed. The selected swatch is taken out of Colors and
 * reparented beside Outline, which is then moved onto it. Choosing another swatch first puts the
 * previous one back under Colors.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI.Popups
{
    public class ColorPicker : InteractablePopupWindow
    {
        public class ColorPickerArgs : InteractablePopupArgs
        {
            public Color Color { get; set; }
        }

        public Transform Outline;
        public Transform Colors;

        private Transform Selected;

        public virtual void Initialize(Action<ColorPickerArgs> onClose = null, string validationButtonText = null, string cancelButtonText = null)
        {
            base.Initialize(args => onClose?.Invoke(args as ColorPickerArgs), validationButtonText, cancelButtonText);
            foreach(Transform color in Colors)
            {
                color.GetComponent<Button>().onClick.AddListener(delegate {
                    SelectColor(color);
                });
            }
            // The first child is selected by default, so Colors needs at least one child before
            // Initialize is called.
            Selected = Colors.GetChild(0);
            SelectColor(Selected);
        }

        protected override InteractablePopupArgs GetPopupResult(bool validated)
        {
            return new ColorPickerArgs()
            {
                Validated = validated,
                Color = Selected.GetComponent<Image>().color
            };
        }

        /// <summary>
        /// Matches each swatch's Button target graphic color by exact equality. The selected swatch
        /// sits outside Colors and is never matched, and when nothing matches the selection stays
        /// as it is.
        /// </summary>
        public void SelectColor(Color color)
        {
            foreach (Transform child in Colors)
            {
                if (child.GetComponent<Button>().targetGraphic.color.Equals(color))
                {
                    SelectColor(child);
                    break;
                }
            }
        }

        public void SelectRandomColor()
        {
            SelectColor(Colors.GetChild(UnityEngine.Random.Range(0, Colors.childCount)).GetComponent<Button>().transform);
        }

        private void SelectColor(Transform color)
        {
            Selected.SetParent(Colors, true);
            Selected = color;
            Selected.SetParent(Outline.parent, true);
            Outline.position = Selected.position;
        }
    }
}
