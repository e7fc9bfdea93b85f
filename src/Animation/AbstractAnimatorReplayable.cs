/*
 * Base for animator-driven IReplayable components. Unity requires an Animator on the same object,
 * Duration is shared with subclasses, and Unload destroys only this component, not its GameObject.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    [RequireComponent(typeof(UnityEngine.Animator))]
    public abstract class AbstractAnimatorReplayable : MonoBehaviour, IReplayable
    {
        public float Duration { get; set; }

        public virtual void Unload()
        {
            Destroy(this);
        }

        public abstract void Load(MocapAnimation clip);

        public abstract void Pause();

        public abstract void Play();

        public abstract void SetSpeed(float speed);

        public abstract float GetTime();

        public abstract void SetTime(float time);

        public abstract void Stop();
    }
}
