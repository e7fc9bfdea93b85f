/*
 * Integer tween over a Text component's font size.
 */
using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Text))]
    public class TweenTextFontSize : TweenFromTo<int>
    {
        private Text text => GetComponent<Text>();

        public override int current
        {
            get => text.fontSize;
            set => text.fontSize = value;
        }

        public override void OnTween(float factor)
        {
            // The blend is truncated toward zero: from 10 to 20 at factor 0.55 gives (int)5.5 = 5,
            // so the size is 15.
            current = (int)((_to - _from) * factor) + _from;
        }
    }
}
