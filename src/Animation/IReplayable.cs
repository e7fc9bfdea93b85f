/*
 * Playback contract: a settable duration plus play, pause, stop, seek-to-time and speed control.
 */
namespace CYTATOR.Syverio.Animation
{
    public interface IReplayable
    {
        float Duration { get; set; }
        void Play();
        void Pause();
        void Stop();
        void SetTime(float time);
        void SetSpeed(float speed);
    }
}
