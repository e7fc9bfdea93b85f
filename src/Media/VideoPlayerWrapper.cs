/*
 * Replay player that drives a VideoPlayer by external time, so the video follows the take
 * replayer's clock. The constructor configures the player and audio source and then starts
 * preparing the file; most calls are ignored until prepareCompleted fires. A seek sets
 * VideoPlayer.time and starts a coroutine that waits until the player's time moves or 50 frames
 * pass. Seek and play requests that arrive during the wait are stored and replayed when it ends,
 * so only one seek is in flight at a time. At speeds other than 1, every time update also seeks.
 */
using System.Collections;
using UnityEngine;
using CYTATOR.Syverio.Maths;
using UnityEngine.UI;
using CYTATOR.Syverio.Common;
using UnityEngine.Video;

namespace CYTATOR.Syverio.Media
{
    public class VideoPlayerWrapper : AbstractPlayer
    {
        public VideoPlayer Player { get; }
        /// <summary>
        /// Counts as created once preparation has finished, since PlayerTexture is taken from the
        /// VideoPlayer only then.
        /// </summary>
        public override bool IsTextureCreated => m_Prepared;

        private readonly AudioSource m_AudioSource;
        private bool m_Prepared; // turns true after SetUpTexture() is called
        private double m_Duration;
        /// <summary>
        /// One frame's length, 1/frameRate (0.0333 s at 30 fps), used as the lower bound when
        /// clamping times.
        /// </summary>
        private double m_BeginFrame; // the beginning of the first frame

        private Coroutine m_WaitFramePreparedCoroutine; // cache to cancel previous request
        private float m_RequestTime; // pending time request
        private bool m_RequestPlay; // if play request is requested while waiting for re-prepare
        private bool m_SeekAtUpdate; // if update should seek at each update, avoids useless call to SeekTime

        private const float UNVALID_TIME = -1f;
        private const int MAX_WAITING_FRAMES = 50; // approximatively 1.5 seconds at full speed (30 FPS, 50 frames = 1666ms)

        /// <summary>
        /// The base receives a null texture. Its SetUpScreen call does nothing here, because
        /// m_Prepared is still false.
        /// </summary>
        public VideoPlayerWrapper(RawImage rawImage, AudioSource audioSource, string videoFile, VideoPlayer player) : base(null, rawImage, true)
        {
            Player = player;
            m_AudioSource = audioSource;

            m_Mode = MediaPlayerMode.Replay;
            m_Prepared = false;

            m_AudioSource.playOnAwake = false;
            // The audio source is paused so that it starts only alongside Play.
            m_AudioSource.Pause();

            Player.playOnAwake = false;
            Player.waitForFirstFrame = true; // needed for updating the texture
            Player.timeReference = VideoTimeReference.ExternalTime; // avoid using InternalTime when SkipOnDrop is activated
            Player.prepareCompleted += SetUpVideoPlayer;
            Player.skipOnDrop = true;
            Player.source = VideoSource.Url;
            Player.audioOutputMode = VideoAudioOutputMode.AudioSource;

            // Reads Player.playbackSpeed, so a speed left on a reused VideoPlayer carries over
            // into m_SeekAtUpdate.
            ResetState();
            LoadVideo(videoFile);
        }

        ~VideoPlayerWrapper()
        {
            Player.prepareCompleted -= SetUpVideoPlayer;
        }

        private void ResetState()
        {
            if (m_WaitFramePreparedCoroutine != null)
            {
                CoroutineDispatcher.Instance.StopCoroutine(m_WaitFramePreparedCoroutine);
                m_WaitFramePreparedCoroutine = null;
            }

            m_RequestTime = UNVALID_TIME;
            m_RequestPlay = false;
            // For example, speed 2 gives true, and UpdateTime then seeks on every call.
            m_SeekAtUpdate = Player.playbackSpeed != 1f;

            Player.externalReferenceTime = 0.0f;
        }

        private void SetUpVideoPlayer(VideoPlayer player)
        {
            if (Player == player)
            {
                m_Duration = player.length;
                m_BeginFrame = 1.0 / player.frameRate;
                m_Prepared = true;

                if (m_Screen != null)
                {
                    SetUpScreen();
                }

                // Plays, steps one frame and pauses, so the texture holds a frame before playback
                // starts.
                UpdateTexture();

                // PlayerTexture is set only inside SetUpScreen, so without a screen at preparation
                // time the event is not raised.
                if (PlayerTexture != null)
                {
                    FireOnTextureCreatedEvent();
                }
            }
        }

        protected override void SetUpScreen()
        {
            // Before preparation the VideoPlayer has no usable texture. Assigning Screen after
            // preparation runs this again and binds the texture.
            if (m_Prepared)
            {
                PlayerTexture = Player.texture;
                base.SetUpScreen();
            }
        }

        public void LoadVideo(string videoFile)
        {
            Player.EnableAudioTrack(0, true);
            Player.SetTargetAudioSource(0, m_AudioSource);

            Player.url = videoFile;

            // Reset before Prepare so that calls are ignored until prepareCompleted fires again.
            m_Prepared = false;
            Player.Prepare();
        }

        public override void Play()
        {
            if (m_Prepared)
            {
                // While a seek is pending, the play request is deferred to the end of the wait
                // coroutine.
                if (m_WaitFramePreparedCoroutine == null)
                {
                    Player.Play();
                    m_AudioSource.Play();
                }
                else
                {
                    m_RequestPlay = true;
                }
            }
        }

        public override void Pause()
        {
            if (Player.isPlaying)
            {
                Player.Pause();
                m_AudioSource.Pause();
            }
        }

        public override void Stop()
        {
            // Clears pending requests and puts the external time back to 0 before stopping.
            ResetState();
            Player.Stop();
        }

        /// <summary>
        /// The factory reuses one VideoPlayer, so the handler is removed for the next wrapper.
        /// </summary>
        public override void Dispose()
        {
            Player.prepareCompleted -= SetUpVideoPlayer;
            base.Dispose();
        }

        public override void SetPlaybackSpeed(float speed)
        {
            Player.playbackSpeed = speed;
            m_SeekAtUpdate = speed != 1f;
        }

        public override void SeekTime(float time)
        {
            if (m_Prepared)
            {
                if (m_WaitFramePreparedCoroutine == null)
                {
                    ApplyTime(time);
                }
                else
                {
                    m_RequestTime = time;
                }
            }
        }

        public override void UpdateTime(float time)
        {
            if (m_Prepared)
            {
                // Clamped to [1/frameRate, length]. At 25 fps over 10 s, a time of 0 becomes 0.04
                // and a time of 12 becomes 10.
                double clampTime = MathMisc.Clamp(time, m_BeginFrame, m_Duration);
                Player.externalReferenceTime = clampTime;

                if (m_SeekAtUpdate)
                {
                    // Passes the unclamped time; ApplyTime does its own clamping.
                    SeekTime(time);
                }
            }
        }

        private void ApplyTime(double time)
        {
            double clampTime = MathMisc.Clamp(time, m_BeginFrame, m_Duration);

            // No seek happens when the player already sits at the clamped time, so repeated
            // updates at one time do not start coroutines.
            if (clampTime != Player.time)
            {
                Player.time = clampTime;
                m_WaitFramePreparedCoroutine = CoroutineDispatcher.Run(WaitForFramePrepared());
            }
        }

        private IEnumerator WaitForFramePrepared()
        {
            double playerTime = Player.time;
            // Cleared here so that only requests made during this wait are replayed.
            m_RequestTime = UNVALID_TIME;

            for (int waitingFrameCount = 0; playerTime == Player.time && waitingFrameCount < MAX_WAITING_FRAMES; waitingFrameCount++)
            {
                yield return null;
            }

            m_WaitFramePreparedCoroutine = null;

            // A pending seek takes priority over play. m_RequestPlay stays set and is handled when
            // that seek's wait ends.
            if (m_RequestTime != UNVALID_TIME)
            {
                ApplyTime(m_RequestTime);
            }
            else if (m_RequestPlay)
            {
                m_RequestPlay = false;
                Play();
            }
        }

        private void UpdateTexture()
        {
            Play();
            Player.StepForward();
            Pause();
        }
    }
}
