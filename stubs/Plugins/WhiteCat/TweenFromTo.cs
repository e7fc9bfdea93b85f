// Stand-in for the tweening plug-in's tween components (WhiteCat.Tween): TweenAnimation and the generic from/to tween.
using UnityEngine;

namespace WhiteCat.Tween
{
    /// <summary>
    /// A tween component driven by the <see cref="Tweener"/> above it.
    /// </summary>
    public abstract class TweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Applies the tween at <paramref name="factor"/>, the eased normalized time (0 is the
        /// start, 1 the end).
        /// </summary>
        public abstract void OnTween(float factor);
    }

    /// <summary>
    /// Tweens a value of type <typeparamref name="T"/> from <see cref="from"/> to
    /// <see cref="to"/>; subclasses give the target value through <see cref="current"/>.
    /// </summary>
    public abstract class TweenFromTo<T> : TweenAnimation
    {
        [SerializeField]
        protected T _from;

        [SerializeField]
        protected T _to;

        /// <summary>
        /// The value at factor 0.
        /// </summary>
        public T from
        {
            get => _from;
            set => _from = value;
        }

        /// <summary>
        /// The value at factor 1.
        /// </summary>
        public T to
        {
            get => _to;
            set => _to = value;
        }

        /// <summary>
        /// The animated value of the target.
        /// </summary>
        public abstract T current { get; set; }

        /// <summary>
        /// Makes the current value the start of the tween.
        /// </summary>
        public void SetFromToCurrent()
        {
            _from = current;
        }

        /// <summary>
        /// Writes a tweened value to the target; by default through <see cref="current"/>.
        /// </summary>
        public virtual void SetRawValue(T value)
        {
            current = value;
        }
    }
}
