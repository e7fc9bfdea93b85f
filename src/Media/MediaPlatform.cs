/*
 * Scene singleton that owns the current media player and swaps it between webcam, video file,
 * first-person and placeholder players. Each Open method disposes the previous player, builds the
 * new one on the registered screen and raises OnPlayerReady. Replay events from the take manager
 * (time, seek, speed, resume, pause) are forwarded to the current player. Loading a take opens its
 * video or a first-person view. Unloading stops playback and can bring back the last webcam.
 * Player is null between Dispose and the next assignment, which is why the forwarding methods
 * check it.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Storage;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static CYTATOR.Syverio.Storage.ITakeExtensions;

namespace CYTATOR.Syverio.Media
{
    [RequireComponent(typeof(AudioSource))]
    public class MediaPlatform : MonoBehaviourSingleton<MediaPlatform>
    {
        [SerializeField]
        private Texture m_NoPlayerTexture = null;

        [SerializeField]
        private RenderTexture m_CameraRenderTexture = null;

        public AbstractPlayer Player { get; private set; }

        public bool PlayingVideo => Player.IsPlayingVideo;

        public bool StreamingWebcam => Player is WebcamPlayer;

        public event Action<WebCamTexture> OnStartRecord;

        public event Action<RawImage> OnPlayerReady;

        private RawImage m_Screen = null;

        /// <summary>
        /// Looked up on each access; RequireComponent keeps one on this object.
        /// </summary>
        private AudioSource AudioSource => GetComponent<AudioSource>();

        /// <summary>
        /// Prefers any AbstractVideoPlayerFactory already on the object; otherwise it calls
        /// GetAddComponent with UnityVideoPlayerFactory.
        /// </summary>
        private AbstractVideoPlayerFactory VideoPlayerFactory => TryGetComponent(out AbstractVideoPlayerFactory factory) ? factory : this.GetAddComponent<UnityVideoPlayerFactory>();

        private string m_LastWebcamUsed = string.Empty;
        /// <summary>
        /// Set when a take opens while the webcam is live, so that ReopenWebcam restores the webcam
        /// when the take unloads.
        /// </summary>
        private bool m_OpenWebcamOnTakeUnload = false;

        private void Start()
        {
            if (!m_NoPlayerTexture)
            {
                Debug.LogError("MediaPlatform: missing m_NoPlayerTexture reference.");
            }

            if (!m_CameraRenderTexture)
            {
                Debug.LogError("MediaPlatform: missing m_CameraRenderTexture reference.");
            }

            // Subscriptions happen only if a TakeManager exists at Start; OnDestroy applies the
            // same check before unsubscribing.
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;

                takeManager.Replayer.OnTimeUpdated += UpdateTime;
                takeManager.Replayer.OnTimeSought += SeekTime;
                takeManager.Replayer.OnSpeedChanged += ReplaySpeed;
                takeManager.Replayer.OnResume += Play;
                takeManager.Replayer.OnPause += Pause;
                takeManager.OnTakeLoaded += OpenTakeVideo;
                takeManager.OnTakeRecord += Record;
                takeManager.OnTakeUnloaded += ReopenWebcam;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;

                takeManager.Replayer.OnTimeUpdated -= UpdateTime;
                takeManager.Replayer.OnTimeSought -= SeekTime;
                takeManager.Replayer.OnSpeedChanged -= ReplaySpeed;
                takeManager.Replayer.OnResume -= Play;
                takeManager.Replayer.OnPause -= Pause;
                takeManager.OnTakeLoaded -= OpenTakeVideo;
                takeManager.OnTakeRecord -= Record;
                takeManager.OnTakeUnloaded -= ReopenWebcam;
            }

            Dispose();
        }

        public void SetUpScreen(RawImage rawImage)
        {
            // Only the first screen is kept, and later calls are ignored until ResetScreen is
            // called with that same image. An existing player gets the screen at once.
            if (m_Screen == null)
            {
                m_Screen = rawImage;

                if (Player != null)
                {
                    Player.Screen = rawImage;
                }
            }
        }

        public void ResetScreen(RawImage rawImage)
        {
            // Only the registered image clears the slot. The current player keeps the screen
            // reference it already has.
            if (m_Screen == rawImage)
            {
                m_Screen = null;
            }
        }

        /// <summary>
        /// Sets an instance of WebcamPlayer and starts it.
        /// WebCamDevice name must exist in WebCamTexture.devices.
        /// </summary>
        public void OpenWebcamPlayer(string deviceName)
        {
            // Don't throw an exception when a webcam is plugged/removed
            if (WebCamTexture.devices.Count(device => device.name == deviceName) == 0)
            {
                // The device is checked before anything is disposed, so a missing webcam leaves
                // the current player running.
                Debug.LogError($"MediaPlatform: Webcam device '{deviceName}' doesn't exist.");

                return;
            }

            Dispose();

            Player = new WebcamPlayer(new WebCamTexture(deviceName, 0, 0, 30), m_Screen);
            OnPlayerReady?.Invoke(m_Screen);

            Player.Play();
            // Remembered so that ReopenWebcam can reopen the same device.
            m_LastWebcamUsed = deviceName;
        }

        /// <summary>
        /// Sets an instance of VideoPlayerWrapper and plays the given take.
        /// Does not guarantee that it has played.
        /// </summary>
        public void OpenTakeVideo(Take take)
        {
            // Evaluated before the player is replaced, so it records whether the webcam was live
            // when the take opened.
            m_OpenWebcamOnTakeUnload = Player is WebcamPlayer;

            string filename = AbstractTakeStorage.Instance.GetVideo(take.StorageTake.ID)?.Filename;

            if (filename != null)
            {
                OpenVideoPlayer(take.StorageTake.TakeFile(filename));
            }
            else
            {
                // No video is stored for this take, so a view from the avatar's head is shown
                // instead.
                OpenFirstPersonPlayer();
            }
        }

        /// <summary>
        /// Sets an instance of VideoPlayerWrapper and plays the given file
        /// The singleton must be initialized before calling this method
        /// </summary>
        public void OpenVideoPlayer(string videoPath)
        {
            // A missing file logs an error and returns, leaving the previous player active.
            if (!File.Exists(videoPath))
            {
                Debug.LogError($"MediaPlatform: '{Path.GetFileName(videoPath)}' file is missing.");

                return;
            }

            Dispose();

            Player = VideoPlayerFactory.CreateVideoPlayer(m_Screen, AudioSource, videoPath);
            OnPlayerReady?.Invoke(m_Screen);
        }

        /// <summary>
        /// Sets an instance of FirstPersonPlayer with the focused avatar's head camera.
        /// </summary>
        public void OpenFirstPersonPlayer()
        {
            SyverioAvatar avatar = ErgoController.Instance.FocusedAvatar;

            if (avatar != null)
            {
                // The avatar is checked before Dispose, so a failed open keeps the current player.
                SimpleBone head = avatar.ParametricBones.GetShiftedBone(HumanBodyBones.Head);

                Dispose();

                // Builds a fresh texture with the same settings as the serialized one;
                // FirstPersonPlayer destroys it on Dispose.
                Player = new FirstPersonPlayer(new RenderTexture(m_CameraRenderTexture), m_Screen, head);
                OnPlayerReady?.Invoke(m_Screen);
            }
            else
            {
                Debug.LogError("MediaPlatform: No avatar is present in the scene. Could not open the first person media player.");
            }
        }

        /// <summary>
        /// Sets an instance of NoPlayer to prepare the take client side.
        /// </summary>
        public void OpenNoPlayer()
        {
            Dispose();

            // The placeholder used after Stop and after a video error.
            Player = new NoPlayer(m_NoPlayerTexture, m_Screen);
            OnPlayerReady?.Invoke(m_Screen);
        }

        /// <summary>
        /// Reopens the webcam player when unloading a webcam take if desired.
        /// </summary>
        private void ReopenWebcam()
        {
            // Stop always leaves a NoPlayer in place. The webcam is reopened only if the unloaded
            // take had replaced it, and the flag is reset afterwards.
            Stop();

            if (m_OpenWebcamOnTakeUnload)
            {
                OpenWebcamPlayer(m_LastWebcamUsed);
                m_OpenWebcamOnTakeUnload = false;
            }
        }

        public void Play()
        {
            Player?.Play();
        }

        public void Pause()
        {
            Player?.Pause();
        }

        public void Stop()
        {
            Player?.Stop();
            OpenNoPlayer();
        }

        private void Record()
        {
            // Of the players shown here, only WebcamPlayer uses Record mode. Its texture is handed
            // to OnStartRecord listeners.
            if (Player == null || !Player.IsRecordable)
            {
                return;
            }

            if (Player is WebcamPlayer webcam)
            {
                OnStartRecord?.Invoke(webcam.WebCamTexture);
            }
        }

        private void SeekTime(float time)
        {
            Player?.SeekTime(time);
        }

        private void UpdateTime(float time)
        {
            Player?.UpdateTime(time);
        }

        private void ReplaySpeed(float speed)
        {
            if (Player == null)
            {
                return;
            }

            // Only replay-mode players receive speed changes; the webcam and placeholder players
            // ignore them.
            if (Player.IsReplaying)
            {
                Player.SetPlaybackSpeed(speed);
            }
        }

        private void Dispose()
        {
            if (Player != null)
            {
                Player.Dispose();
                // Clearing the reference keeps a disposed player from receiving forwarded events.
                Player = null;
            }
        }
    }
}
