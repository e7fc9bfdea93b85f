/*
 * Playback contract for play, pause, seek, stop and dispose, plus a mode that says whether the
 * source is recorded, replayed or missing.
 */
namespace CYTATOR.Syverio.Media
{
    public interface IPlayer
    {
        MediaPlayerMode PlayerMode { get; }
        void Play();
        void Pause();
        void SeekTime(float time);
        void Stop();
        void Dispose();
    }
    public enum MediaPlayerMode { Record, Replay, NoSource }
}
