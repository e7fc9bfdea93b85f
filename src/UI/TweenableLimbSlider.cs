/*
 * A limb slider whose value and fill colour animate between tween endpoints. InitializeSlider must
 * run before ResetSlider or UpdateSlider, because it caches the TweenSlider and fixes the minimum
 * at zero. UpdateSlider sets both tweens to run from their current state to the rounded score and
 * its score colour. The colour is chosen by ColorIndexFromLimbScore against the slider's maximum,
 * and the tweens are played by LimbStatisticsGUI's Tweener.
 */
using UnityEngine;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(TweenSlider))]
    public class TweenableLimbSlider : LimbSlider
    {
        private TweenSlider tweenSlider;

        /// <summary>
        /// Looked up again on each access, from the slider's fill rectangle.
        /// </summary>
        public TweenImageColor SliderColor { get { return tweenSlider.Slider.fillRect.GetComponent<TweenImageColor>(); } }

        public override void InitializeSlider()
        {
            base.InitializeSlider();
            tweenSlider = GetComponent<TweenSlider>();
            tweenSlider.Slider.minValue = 0;
        }

        public void ResetSlider()
        {
            tweenSlider.current = 0;
            // Score colour index 0 is the reset colour.
            SliderColor.current = SyverioColor.ScoresColors[0];
        }

        public override void UpdateSlider(float meanScore)
        {
            // Mathf.RoundToInt rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
            int rounded = Mathf.RoundToInt(meanScore);
            TweenFromTo<Color> colorTween = SliderColor;
            // Starting from the current values lets a replayed tween move on from what is shown
            // rather than jump.
            tweenSlider.SetFromToCurrent();
            tweenSlider.to = rounded;
            colorTween.SetFromToCurrent();
            colorTween.to = SyverioColor.ScoresColors[ColorIndexFromLimbScore(rounded, (int)tweenSlider.Slider.maxValue)];
        }
    }
}
