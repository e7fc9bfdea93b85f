/*
 * Sprite tween for a SpriteRenderer: a sprite cannot blend, so the from sprite shows below factor
 * 0.5 and the to sprite from 0.5 on.
 */
using UnityEngine;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class TweenSpriteRenderer : TweenFromTo<Sprite>
    {
        SpriteRenderer spriteRenderer => GetComponent<SpriteRenderer>();

        public override Sprite current
        {
            get => spriteRenderer.sprite;
            set => spriteRenderer.sprite = value;
        }

        public override void OnTween(float factor)
        {
            current = factor < 0.5f ? _from : _to;
        }
    }
}
