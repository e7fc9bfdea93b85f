// Stand-in for the engine's Time class (UnityEngine): frame clock advanced by the player loop.
namespace UnityEngine
{
    /// <summary>Frame timing. Advanced once per frame by <see cref="EngineHost.Step"/>.</summary>
    public static class Time
    {
        private static double s_Time;
        private static double s_UnscaledTime;
        private static double s_RealTime;
        private static float s_DeltaTime;
        private static float s_UnscaledDeltaTime;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;
        private static int s_FrameCount;

        /// <summary>Game time in seconds at the start of this frame (scaled).</summary>
        public static float time => (float)s_Time;

        /// <summary>Game time in seconds at the start of this frame, as a double.</summary>
        public static double timeAsDouble => s_Time;

        /// <summary>Scaled seconds since the last frame.</summary>
        public static float deltaTime => s_DeltaTime;

        /// <summary>Unscaled time in seconds at the start of this frame.</summary>
        public static float unscaledTime => (float)s_UnscaledTime;

        /// <summary>Unscaled seconds since the last frame.</summary>
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;

        /// <summary>Seconds since start-up (advanced by the host, frame by frame).</summary>
        public static float realtimeSinceStartup => (float)s_RealTime;

        /// <summary>Number of frames run so far.</summary>
        public static int frameCount => s_FrameCount;

        /// <summary>Scale applied to deltaTime and time.</summary>
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>Interval of the fixed update, kept as data.</summary>
        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        internal static void Advance(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_DeltaTime = unscaledDelta * s_TimeScale;
            s_UnscaledTime += unscaledDelta;
            s_RealTime += unscaledDelta;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0d;
            s_UnscaledTime = 0d;
            s_RealTime = 0d;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
        }
    }
}
