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
        /// A bool cannot blend, so ignoreLayout is true below factor 0.5 and false from 0.5 on.
        /// </summary>
        public override void OnTween(float factor)
        {
            current = factor < 0.5f;
        }
    }
}
