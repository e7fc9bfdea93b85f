/*
 * A tracker with no source: Load and Reconnect do nothing, and because its type is None,
 * IsTrackerless is true.
 */
namespace CYTATOR.Syverio.Tracker
{
    public class NoneTracker : AbstractTracker
    {
        public override TrackingSystem TrackerType
        {
            get
            {
                return TrackingSystem.None;
            }
        }

        public override void Load() { }

        public override void Reconnect()
        {
        }
    }
}
