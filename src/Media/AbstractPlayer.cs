/*
 * Base media player that holds a texture shown on a RawImage, plus a mode that marks it as replay,
 * record or no source. Playback controls are empty virtual methods that subclasses override as
 * they need. Setting Screen stores the image and runs SetUpScreen, which subclasses extend.
 * Dispose clears the screen's texture and material texture.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Maths;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Media
{
    public abstract class AbstractPlayer : IPlayer
    {
        public Texture PlayerTexture { get; protected set; }

        public RawImage Screen
        {
            get => m_Screen;
            set
            {
                // Null is ignored, so this setter cannot clear the screen, and SetUpScreen never
                // runs with a null m_Screen.
                if (value != null)
                {
                    m_Screen = value;
                    SetUpScreen();
                }
            }
        }

        public MediaPlayerMode PlayerMode => m_Mode;

        /// <summary>
        /// A getter-only auto property, so only a constructor can set it.
        /// </summary>
        public virtual bool IsPlayingVideo { get; }

        public bool IsReplaying => m_Mode == MediaPlayerMode.Replay;

        public bool IsRecordable => m_Mode == MediaPlayerMode.Record;

        public bool IsInactive => m_Mode == MediaPlayerMode.NoSource;

        public virtual bool IsTextureCreated => PlayerTexture != null;

        public event Action<Texture> OnTextureCreated;

        protected MediaPlayerMode m_Mode;
        protected RawImage m_Screen = null;

        public AbstractPlayer(Texture texture, RawImage screen, bool playingVideo = false)
        {
            IsPlayingVideo = playingVideo;

            PlayerTexture = texture;
            // Uses the setter, so SetUpScreen overrides run before the derived constructor's body.
            // At that point they can rely only on PlayerTexture and m_Screen.
            Screen = screen;
        }

        protected virtual void SetUpScreen()
        {
            m_Screen.texture = PlayerTexture;
        }

        public virtual void Play() { }

        public virtual void Pause() { }

        public virtual void SeekTime(float time) { }

        public virtual void UpdateTime(float time) { }

        public virtual void Stop() { }

        public virtual void Dispose()
        {
            if (m_Screen)
            {
                m_Screen.texture = null;
                m_Screen.material.mainTexture = null;
            }
        }

        public virtual void SetPlaybackSpeed(float speed) { }

        /// <summary>
        /// Lets subclasses raise the event, since only the declaring class can invoke a C# event.
        /// </summary>
        protected void FireOnTextureCreatedEvent()
        {
            OnTextureCreated?.Invoke(PlayerTexture);
        }
    }
}
