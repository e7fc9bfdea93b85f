// Stand-in for the engine's VideoPlayer component and its enums (UnityEngine.Video): a player clock driven by the frame loop; there is no decoder, so the length, frame rate and size come from the MP4 / MOV header.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Video
{
    /// <summary>Where the video comes from.</summary>
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    /// <summary>Where the video's audio goes.</summary>
    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3
    }

    /// <summary>Which clock the player follows.</summary>
    public enum VideoTimeReference
    {
        Freerun = 0,
        InternalTime = 1,
        ExternalTime = 2
    }

    /// <summary>
    /// Plays a video file given by <see cref="url"/>. There is no decoder here: preparing reads the
    /// file's MP4 / MOV header for the length, frame count, frame rate and picture size, and the
    /// picture is a blank render texture of that size. A file that is missing or has no readable
    /// header raises <see cref="errorReceived"/> instead of <see cref="prepareCompleted"/>.
    /// Everything asynchronous in the engine happens here at the end of the next frame (after
    /// Prepare, or after setting <see cref="time"/>): preparation completes, a seek lands. While
    /// playing, the clock advances at the end of every later frame by Time.deltaTime times
    /// <see cref="playbackSpeed"/>, or, with <see cref="VideoTimeReference.ExternalTime"/>, follows
    /// <see cref="externalReferenceTime"/>.
    /// </summary>
    public sealed class VideoPlayer : Behaviour
    {
        /// <summary>Handler of the player's events.</summary>
        public delegate void EventHandler(VideoPlayer source);

        /// <summary>Handler of the player's errors.</summary>
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        private const string FILE_SCHEME = "file:";

        // Players with pending work or playing; ticked at the end of each frame.
        private static readonly List<VideoPlayer> s_Active = new List<VideoPlayer>();
        private static readonly Action s_Tick = Tick;

        private string m_Url = string.Empty;
        private bool m_PlayOnAwake = true;
        private float m_PlaybackSpeed = 1f;

        private bool m_Preparing;
        private int m_PrepareFrame;
        private Mp4Header m_Header;
        private string m_PrepareError;
        private bool m_Prepared;
        private RenderTexture m_Texture;

        private bool m_IsPlaying;
        private bool m_IsPaused;
        private int m_PlayFrame;
        private double m_Time;

        private bool m_Seeking;
        private int m_SeekFrame;
        private double m_SeekTime;

        /// <summary>Raised (at the end of the frame after Prepare) once the video can play.</summary>
        public event EventHandler prepareCompleted;

        /// <summary>Raised when the video cannot be opened.</summary>
        public event ErrorEventHandler errorReceived;

        /// <summary>Path or file:// URL of the video; changing it stops the player and drops the preparation.</summary>
        public string url
        {
            get => m_Url;
            set
            {
                Stop();
                m_Url = value ?? string.Empty;
            }
        }

        public VideoSource source { get; set; } = VideoSource.VideoClip;

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        /// <summary>Whether Play waits for the first frame before the clock starts.</summary>
        public bool waitForFirstFrame { get; set; } = true;

        /// <summary>Whether late frames are skipped to keep up with the clock.</summary>
        public bool skipOnDrop { get; set; } = true;

        public bool isLooping { get; set; }

        public VideoTimeReference timeReference { get; set; } = VideoTimeReference.Freerun;

        /// <summary>The clock followed with <see cref="VideoTimeReference.ExternalTime"/>, in seconds.</summary>
        public double externalReferenceTime { get; set; }

        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;

        /// <summary>Multiplier of the playback rate.</summary>
        public float playbackSpeed
        {
            get => m_PlaybackSpeed;
            set => m_PlaybackSpeed = value;
        }

        public bool isPrepared => m_Prepared;

        /// <summary>True between Play and Pause or Stop (or the end of a video that does not loop).</summary>
        public bool isPlaying => m_IsPlaying;

        public bool isPaused => m_IsPaused;

        /// <summary>The picture: a render texture of the video's size once prepared, otherwise null.</summary>
        public Texture texture => m_Prepared ? m_Texture : null;

        /// <summary>Duration in seconds (0 until prepared).</summary>
        public double length => m_Prepared ? m_Header.Length : 0;

        /// <summary>Frames per second (0 until prepared).</summary>
        public float frameRate => m_Prepared ? m_Header.FrameRate : 0f;

        /// <summary>Number of frames (0 until prepared).</summary>
        public ulong frameCount => m_Prepared ? m_Header.FrameCount : 0;

        /// <summary>Index of the frame at the current time (-1 until prepared).</summary>
        public long frame => m_Prepared ? Math.Min((long)m_Header.FrameCount - 1, (long)Math.Floor(m_Time * m_Header.FrameRate + 1e-6)) : -1;

        /// <summary>
        /// The current time in seconds. Setting it seeks: the new time (clamped to the length) is
        /// reported once the seek lands, at the end of the next frame.
        /// </summary>
        public double time
        {
            get => m_Time;
            set
            {
                m_Seeking = true;
                m_SeekTime = value;
                m_SeekFrame = Time.frameCount;
                Activate();
            }
        }

        /// <summary>Enables or disables an audio track (no sound is made here).</summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        /// <summary>Routes an audio track to an AudioSource (no sound is made here).</summary>
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        /// <summary>Opens the video; <see cref="prepareCompleted"/> or <see cref="errorReceived"/> follows at the end of the next frame.</summary>
        public void Prepare()
        {
            if (m_Preparing)
            {
                return;
            }
            m_Preparing = true;
            m_PrepareFrame = Time.frameCount;
            m_PrepareError = null;
            m_Header = null;

            if (source != VideoSource.Url)
            {
                m_PrepareError = "VideoPlayer has no video clip to play.";
            }
            else
            {
                string path = LocalPath(m_Url);
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    m_PrepareError = $"VideoPlayer cannot play url: {m_Url} (file not found).";
                }
                else
                {
                    m_Header = Mp4Header.Read(path);
                    if (m_Header == null)
                    {
                        m_PrepareError = $"VideoPlayer cannot play url: {m_Url} (unsupported or unreadable video file).";
                    }
                }
            }
            Activate();
        }

        /// <summary>Starts playback, preparing first when needed.</summary>
        public void Play()
        {
            if (!m_IsPlaying)
            {
                m_IsPlaying = true;
                m_PlayFrame = Time.frameCount;
            }
            m_IsPaused = false;
            if (!m_Prepared)
            {
                Prepare();
            }
            Activate();
        }

        /// <summary>Pauses playback, keeping the time; prepares first when needed.</summary>
        public void Pause()
        {
            m_IsPlaying = false;
            m_IsPaused = true;
            if (!m_Prepared)
            {
                Prepare();
            }
        }

        /// <summary>Stops playback, rewinds to 0 and drops the preparation (Prepare or Play prepares again).</summary>
        public void Stop()
        {
            m_IsPlaying = false;
            m_IsPaused = false;
            m_Preparing = false;
            m_Prepared = false;
            m_Seeking = false;
            m_Time = 0;
            if (m_Texture != null)
            {
                m_Texture.Release();
                m_Texture = null;
            }
        }

        /// <summary>Moves to the next frame at once (prepared players only).</summary>
        public void StepForward()
        {
            if (!m_Prepared)
            {
                return;
            }
            if (m_Seeking)
            {
                LandSeek();
            }
            long next = frame + 1;
            m_Time = Math.Min(m_Header.Length, next / (double)m_Header.FrameRate);
        }

        private void Activate()
        {
            if (!s_Active.Contains(this))
            {
                s_Active.Add(this);
            }
            // Removing first keeps a single subscription, even if the host dropped its handlers.
            EngineHost.EndOfFrame -= s_Tick;
            EngineHost.EndOfFrame += s_Tick;
        }

        private static void Tick()
        {
            foreach (VideoPlayer player in s_Active.ToArray())
            {
                if (player == null)
                {
                    s_Active.Remove(player);
                    continue;
                }
                player.Advance();
                // A player neither preparing nor prepared waits for the next Prepare or Play.
                bool idle = !player.m_Prepared || (!player.m_Seeking && !player.m_IsPlaying);
                if (!player.m_Preparing && idle)
                {
                    s_Active.Remove(player);
                }
            }
            if (s_Active.Count == 0)
            {
                EngineHost.EndOfFrame -= s_Tick;
            }
        }

        // One frame of the player's work, run at the end of a frame.
        private void Advance()
        {
            int currentFrame = Time.frameCount;
            if (m_Preparing)
            {
                if (currentFrame <= m_PrepareFrame)
                {
                    return;
                }
                CompletePreparation();
                return;
            }
            if (!m_Prepared)
            {
                return;
            }
            if (m_Seeking)
            {
                if (currentFrame > m_SeekFrame)
                {
                    LandSeek();
                }
                return;
            }
            if (!m_IsPlaying || currentFrame <= m_PlayFrame)
            {
                return;
            }

            if (timeReference == VideoTimeReference.ExternalTime)
            {
                m_Time = Math.Max(0, Math.Min(m_Header.Length, externalReferenceTime));
                return;
            }
            m_Time += Time.deltaTime * m_PlaybackSpeed;
            if (m_Time >= m_Header.Length)
            {
                if (isLooping && m_Header.Length > 0)
                {
                    m_Time %= m_Header.Length;
                }
                else
                {
                    m_Time = m_Header.Length;
                    m_IsPlaying = false;
                }
            }
            else if (m_Time < 0)
            {
                m_Time = 0;
            }
        }

        private void CompletePreparation()
        {
            m_Preparing = false;
            if (m_PrepareError != null)
            {
                m_IsPlaying = false;
                errorReceived?.Invoke(this, m_PrepareError);
                return;
            }

            m_Prepared = true;
            m_Time = 0;
            int width = m_Header.Width > 0 ? m_Header.Width : 16;
            int height = m_Header.Height > 0 ? m_Header.Height : 16;
            m_Texture = new RenderTexture(width, height, 0);
            m_Texture.Create();
            // The clock starts from the frame after preparation.
            m_PlayFrame = Time.frameCount;
            prepareCompleted?.Invoke(this);
        }

        private void LandSeek()
        {
            m_Seeking = false;
            m_Time = Math.Max(0, Math.Min(m_Header.Length, m_SeekTime));
        }

        // The file path of a plain path or a file:// URL.
        private static string LocalPath(string url)
        {
            if (!url.StartsWith(FILE_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }
            string path = Uri.UnescapeDataString(url.Substring(FILE_SCHEME.Length));
            string trimmed = path.TrimStart('/', '\\');
            if (trimmed.Length >= 2 && char.IsLetter(trimmed[0]) && trimmed[1] == ':')
            {
                return trimmed;
            }
            return "/" + trimmed;
        }
    }
}
