/*
 * Float tween that reads and writes the Value of the RadialSlider on the same GameObject, caching
 * the component after first use.
 */
using UnityEngine;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(RadialSlider))]
    public class TweenRadialSlider : TweenFloat
    {
        private RadialSlider radialSlider;

        public RadialSlider RadialSlider
        {
            get
            {
                // Unity's overloaded bool check is false for a destroyed component as well as for
                // null, so a destroyed slider is fetched again.
                if (!radialSlider)
                {
                    radialSlider = GetComponent<RadialSlider>();
                }
                return radialSlider;
            }
        }

        public override float current
        {
            get => RadialSlider.Value;
            set => RadialSlider.Value = value;
        }
    }
}
