/*
 * Color tween that reads and writes the color of the Image on the same GameObject, fetching the
 * component again on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Image))]
    public class TweenImageColor : TweenColor
    {
        private Image Graphic => GetComponent<Image>();

        public override Color current
        {
            get => Graphic.color;
            set => Graphic.color = value;
        }

        public override void SetRawValue(Color value)
        {
            // Unlike the current setter, this write is skipped when no Image is found.
            if (Graphic)
            {
                Graphic.color = value;
            }
        }
    }
}
