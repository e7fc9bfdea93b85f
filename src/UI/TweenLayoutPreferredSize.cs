/*
 * Vector2 tween over the LayoutElement's preferred size, with x mapped to preferredWidth and y to
 * preferredHeight; the current setter routes through SetRawValue, so both write paths behave the
 * same.
 */
using UnityEngine;
using UnityEngine.UI;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(LayoutElement))]
    public class TweenLayoutPreferredSize : TweenVector2
    {
        public LayoutElement LayoutElement => GetComponent<LayoutElement>();

        public override Vector2 current
        {
            get
            {
                // A single lookup feeds both fields, so width and height come from the same
                // component.
                LayoutElement le = LayoutElement;
                return new Vector2(le.preferredWidth, le.preferredHeight);
            }
            set => SetRawValue(value);
        }

        public override void SetRawValue(Vector2 value)
        {
            LayoutElement le = LayoutElement;
            le.preferredWidth = value.x;
            le.preferredHeight = value.y;
        }
    }
}
