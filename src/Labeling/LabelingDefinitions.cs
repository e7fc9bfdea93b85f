/*
 * Labeling choices: movement type, overall time band, organization constraints as bit flags
 * (Timing|LevelQuality = 5) and a four-step load level.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Labeling
{
    public enum MovementType
    {
        Transportation,
        PushOrPull
    }

    public enum OverallTime
    {
        UnderOneHour,
        UnderTwoHours,
        UnderEightHours
    }

    public enum OrganizationConstraint
    {
        Timing = 1 << 0, // 1
        MultiTasks = 1 << 1, // 2
        LevelQuality = 1 << 2 // 4
    }

    public enum LoadLevel
    {
        Low,
        Medium,
        High,
        Extrem
    }
}
