/*
 * Recorder contract that takes frames from a texture and stops with a path, and exposes its state,
 * weight, duration and resolution.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Media
{
    public interface IRecorder
    {
        bool Recording { get; }
        long Weight { get; }
        long Duration { get; }
        Vector2 Resolution { get; set; }

        void Record(Texture source);
        void Stop(string path);
    }
}
