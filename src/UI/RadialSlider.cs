/*
 * Shows a clamped value as the fill of a radial Image, with optional text and a marker turned to
 * the end of the fill. Changes to the value or the bounds go through the Value setter. It clamps,
 * raises OnValueChanged only when the stored value changes, and redraws every time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class RadialSlider : MonoBehaviour
    {
        private float maximum = 1, value, minimum;
        
        public Image Slider;
        public Text Text;
        public Transform CustomExtremity;
        public event Action<float> OnValueChanged;

        public float Value
        {
            get => value;
            set
            {
                float newVal = Mathf.Clamp(value, minimum, maximum);
                if (this.value != newVal)
                {
                    this.value = newVal;
                    OnValueChanged?.Invoke(this.value);
                }

                UpdateSliderBar();
            }
        }
        public string TextFormat { get; set; } = "F0";
        public float Minimum
        {
            get => minimum;
            set
            {
                // A minimum above maximum becomes maximum, and the value is clamped again.
                minimum = (value > maximum) ? maximum : value;
                Value = this.value;
            }
        }
        public float Maximum
        {
            get => maximum;
            set
            {
                maximum = (value < minimum) ? minimum : value;
                Value = this.value;
            }
        }
        public Color Color
        {
            get => Slider.color;

            set
            {
                Slider.color = value;
                Image extremity = CustomExtremity?.GetComponentInChildren<Image>();

                if (extremity)
                {
                    extremity.color = value;
                }
            }
        }

        public void SetBounds(float minimum, float maximum)
        {
            // Bounds with minimum above maximum are ignored.
            if (minimum <= maximum)
            {
                this.minimum = minimum;
                this.maximum = maximum;
                Value = value;
            }
        }

        public void UpdateSliderBar()
        {
            // Equal bounds show a full ring. Otherwise, for example, bounds 0..200 and value 50
            // fill 0.25.
            Slider.fillAmount = maximum == minimum ? 1.0f : (value - minimum) / (maximum - minimum);

            if (Text)
            {
                Text.text = value.ToString(TextFormat);
            }
            if (CustomExtremity)
            {
                // The angle is fill * 360 degrees, negative when clockwise, plus 180 and 90 per
                // fillOrigin step. For example, clockwise, fill 0.25 and origin 0 give -90 + 180 =
                // 90.
                CustomExtremity.localRotation = Quaternion.Euler(new Vector3(CustomExtremity.localRotation.x, CustomExtremity.localRotation.y, ((Slider.fillClockwise ? -1 : 1) * Slider.fillAmount * 360) + (180 + ((90 * (int)Slider.fillOrigin)) % 360)));
            }
        }
    }
}
