using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(LayoutElement))]
    public class TweenIgnoreLayout : TweenFromTo<bool>
    {
        private LayoutElement Layout => GetComponent<LayoutElement>();

        public override bool current
        {
            get => Layout.ignoreLayout;
            set
            {
                Layout.ignoreLayout = value;
            }
        }

        /// <summary>
        /// A bool cannot blend, so ignoreLayout takes the from value below factor 0.5 and the to value from 0.5 on.
        /// </summary>
        public override void OnTween(float factor)
        {
            current = factor < 0.5f ? from : to;
        }
    }
}
