// Stand-in for the engine's AudioSource component (UnityEngine): playback state only; no sound is made.
namespace UnityEngine
{
    /// <summary>Plays sound in the scene. Only the playback state is kept; nothing is heard.</summary>
    public sealed class AudioSource : Behaviour
    {
        private bool m_PlayOnAwake = true;
        private bool m_IsPlaying;

        /// <summary>Whether playback starts when the object awakes.</summary>
        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        /// <summary>True between Play and Pause or Stop.</summary>
        public bool isPlaying => m_IsPlaying;

        public void Play()
        {
            m_IsPlaying = true;
        }

        public void Pause()
        {
            m_IsPlaying = false;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }
    }
}
