// Stand-in for the tweening plug-in's typed tweens (WhiteCat.Tween): float, Vector2 and Color interpolation.
using UnityEngine;

namespace WhiteCat.Tween
{
    /// <summary>
    /// Tweens a float, unclamped linear interpolation written through SetRawValue.
    /// </summary>
    public abstract class TweenFloat : TweenFromTo<float>
    {
        public override void OnTween(float factor)
        {
            SetRawValue(_from + (_to - _from) * factor);
        }
    }

    /// <summary>
    /// Tweens a Vector2, unclamped linear interpolation written through SetRawValue.
    /// </summary>
    public abstract class TweenVector2 : TweenFromTo<Vector2>
    {
        public override void OnTween(float factor)
        {
            SetRawValue(new Vector2(_from.x + (_to.x - _from.x) * factor, _from.y + (_to.y - _from.y) * factor));
        }
    }

    /// <summary>
    /// Tweens a Color per channel, unclamped linear interpolation written through SetRawValue.
    /// </summary>
    public abstract class TweenColor : TweenFromTo<Color>
    {
        public override void OnTween(float factor)
        {
            SetRawValue(new Color(
                _from.r + (_to.r - _from.r) * factor,
                _from.g + (_to.g - _from.g) * factor,
                _from.b + (_to.b - _from.b) * factor,
                _from.a + (_to.a - _from.a) * factor));
        }
    }
}
