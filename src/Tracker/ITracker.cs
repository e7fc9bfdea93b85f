/*
 * Tracking device contract to load, unload, reconnect and enable or disable a tracker of a given
 * system type.
 */
namespace CYTATOR.Syverio.Tracker
{
    public interface ITracker
    {
        TrackingSystem TrackerType { get; }
        void Load();
        void Unload();
        void Reconnect();
        void SetEnable(bool enabled);
    }
}
