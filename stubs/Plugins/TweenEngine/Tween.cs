// Stand-in for the tween-engine plug-in (TweenEngine): timed scale tweens on a Transform, with easing and a completion callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TweenEngine
{
    /// <summary>
    /// Easing curves for a tween.
    /// </summary>
    public enum Ease
    {
        Linear,
        EaseOutCirc,
        EaseOutBounce
    }

    /// <summary>
    /// A running tween; the setters return the tween so calls can be chained.
    /// </summary>
    public sealed class Tween
    {
        private readonly Transform m_Target;
        private readonly Vector3 m_Start;
        private readonly Vector3 m_End;
        private readonly float m_Duration;
        private float m_Elapsed;
        private Ease m_Ease = Ease.Linear;
        private Action m_OnComplete;

        internal Tween(Transform target, Vector3 end, float duration)
        {
            m_Target = target;
            m_Start = target.localScale;
            m_End = end;
            m_Duration = duration;
        }

        internal Transform Target => m_Target;

        /// <summary>
        /// Sets the easing curve.
        /// </summary>
        public Tween SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        /// <summary>
        /// Sets the callback run once the tween reaches its end value.
        /// </summary>
        public Tween SetOnComplete(Action onComplete)
        {
            m_OnComplete = onComplete;
            return this;
        }

        /// <summary>
        /// Advances the tween; returns true once it has finished (its callback has run).
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (m_Target == null)
            {
                return true;
            }
            m_Elapsed += deltaTime;
            float t = m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;
            float e = Evaluate(m_Ease, t);
            m_Target.localScale = new Vector3(
                m_Start.x + (m_End.x - m_Start.x) * e,
                m_Start.y + (m_End.y - m_Start.y) * e,
                m_Start.z + (m_End.z - m_Start.z) * e);
            if (t < 1f)
            {
                return false;
            }
            m_OnComplete?.Invoke();
            return true;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.EaseOutCirc:
                    return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.EaseOutBounce:
                    return Bounce(t);
                default:
                    return t;
            }
        }

        private static float Bounce(float t)
        {
            const float k = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return k * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }

    /// <summary>
    /// Tween starters on Transform.
    /// </summary>
    public static class TransformTweenExtensions
    {
        /// <summary>
        /// Tweens the local scale from its present value to <paramref name="to"/> over
        /// <paramref name="duration"/> seconds of game time, starting next frame. A new scale
        /// tween on the same transform replaces a running one (whose callback then never runs).
        /// </summary>
        public static Tween ScaleTween(this Transform transform, Vector3 to, float duration)
        {
            Tween tween = new Tween(transform, to, duration);
            TweenRunner runner = transform.GetComponent<TweenRunner>();
            if (runner == null)
            {
                runner = transform.gameObject.AddComponent<TweenRunner>();
            }
            runner.Play(tween);
            return tween;
        }
    }

    /// <summary>
    /// Runs the tweens of its game object every frame.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        private readonly List<Tween> m_Tweens = new List<Tween>();

        internal void Play(Tween tween)
        {
            m_Tweens.RemoveAll(running => running.Target == tween.Target);
            m_Tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in m_Tweens.ToArray())
            {
                if (m_Tweens.Contains(tween) && tween.Advance(Time.deltaTime))
                {
                    m_Tweens.Remove(tween);
                }
            }
        }
    }
}
