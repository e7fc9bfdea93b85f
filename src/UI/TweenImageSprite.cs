/*
 * Sprite tween that swaps the Image's sprite, fetching the Image on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Image))]
    public class TweenImageSprite : TweenFromTo<Sprite>
    {
        private Image Graphic => GetComponent<Image>();

        public override Sprite current
        {
            get => Graphic.sprite;
            set => Graphic.sprite = value;
        }

        /// <summary>
        /// Sprites cannot blend, so the from sprite shows below factor 0.5 and the to sprite from
        /// 0.5 on.
        /// </summary>
        public override void OnTween(float factor)
        {
            current = factor < 0.5f ? _from : _to;
        }
    }
}
