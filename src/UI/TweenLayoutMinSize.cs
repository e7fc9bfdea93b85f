/*
 * Vector2 tween over the LayoutElement's minimum size, with x mapped to minWidth and y to
 * minHeight; the current setter routes through SetRawValue, so both write paths behave the same.
 */
using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(LayoutElement))]
    public class TweenLayoutMinSize : TweenVector2
    {
        public LayoutElement LayoutElement => GetComponent<LayoutElement>();

        public override Vector2 current
        {
            get
            {
                _ = LayoutElement;
                return new Vector2(LayoutElement.minWidth, LayoutElement.minHeight);
            }
            set => SetRawValue(value);
        }

        public override void SetRawValue(Vector2 value)
        {
            // One GetComponent lookup serves both writes, so width and height go to the same
            // component.
            LayoutElement le = LayoutElement;
            le.minWidth = value.x;
            le.minHeight = value.y;
        }
    }
}
