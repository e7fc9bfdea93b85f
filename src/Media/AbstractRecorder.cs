/*
 * Contract for recorders that capture a source texture and write the result to a path on Stop. It
 * also holds shared constants for the video file extension and two default widths.
 */
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.Media
{
    public abstract class AbstractRecorder : IRecorder
    {
        public const string VIDEO_EXTENSION = "mp4";
        public const int LOW_WIDTH_DEF = 320;
        public const int HIGH_WIDTH_DEF = 720;

        public abstract bool Recording { get; }
        public abstract long Weight { get; }
        public abstract long Duration { get; }
        public abstract Vector2 Resolution { get; set; }
        public abstract void Record(Texture source);
        public abstract void Stop(string path);
    }
}
