/*
 * Float tween that reads and writes the value of the Slider on the same GameObject, caching the
 * component after first use.
 */
using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Slider))]
    public class TweenSlider : TweenFloat
    {
        private Slider slider;

        public Slider Slider
        {
            get
            {
                // Unity's overloaded bool check is false for a destroyed Slider as well as for
                // null, so a fresh lookup happens then.
                if (!slider)
                {
                    slider = GetComponent<Slider>();
                }
                return slider;
            }
        }

        public override float current
        {
            get => Slider.value;
            set => Slider.value = value;
        }
    }
}
