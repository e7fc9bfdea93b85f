// Stand-in for the tweening plug-in's Tweener component (WhiteCat.Tween): plays the tween components below it once, forward, over its duration.
using UnityEngine;

namespace WhiteCat.Tween
{
    /// <summary>
    /// Advances <see cref="normalizedTime"/> from its value toward 1 over the duration while
    /// enabled, and drives every enabled tween on its game object and on children whose nearest
    /// Tweener is this one, with linear easing. It disables itself on arrival at 1.
    /// </summary>
    public class Tweener : MonoBehaviour
    {
        [SerializeField]
        private float m_Duration = 1f;

        [SerializeField]
        private float m_NormalizedTime;

        /// <summary>
        /// Play position between 0 and 1; setting it clamps the value and applies the tweens at
        /// once.
        /// </summary>
        public float normalizedTime
        {
            get => m_NormalizedTime;
            set
            {
                m_NormalizedTime = Mathf.Clamp01(value);
                Sample();
            }
        }

        private void Update()
        {
            float time = m_Duration > 0f ? m_NormalizedTime + Time.deltaTime / m_Duration : 1f;
            normalizedTime = time;
            if (m_NormalizedTime >= 1f)
            {
                enabled = false;
            }
        }

        private void Sample()
        {
            foreach (TweenAnimation tween in GetComponentsInChildren<TweenAnimation>(true))
            {
                if (tween.enabled && NearestTweener(tween.transform) == this)
                {
                    tween.OnTween(m_NormalizedTime);
                }
            }
        }

        private static Tweener NearestTweener(Transform transform)
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                Tweener tweener = current.GetComponent<Tweener>();
                if (tweener != null)
                {
                    return tweener;
                }
            }
            return null;
        }
    }
}
