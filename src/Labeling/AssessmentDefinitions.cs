
/*
 * Labeling enumerations. Manipulation conditions and operation environment are single-bit values
 * that can be OR-combined, for example TrunkTwist|BadVisibility = 10. InsertResult reports the
 * outcome of inserting a range.
 */
namespace CYTATOR.Syverio.Labeling
{
    public enum ManipulationCondition
    {
        BadOrNoHandle = 1 << 0, // 1
        TrunkTwist = 1 << 1, // 2
        UnstableLoad = 1 << 2, // 4
        BadVisibility = 1 << 3, // 8
        BodyConstraint = 1 << 4, // 16
        UnadaptedWheels = 1 << 5, // 32
        NoBrake = 1 << 6 // 64
    }

    public enum OperationEnvironment
    {
        ThermicalConstraints = 1 << 0, // 1
        AccousticConstraints = 1 << 1, // 2
        LightConstraints = 1 << 2, // 4
        Vibration = 1 << 3, // 8
        BadGround = 1 << 4, // 16
        Obstacles = 1 << 5 // 32
    }

    /// <summary>
    /// Success is 0, and each nonzero value names why an insertion did not go through.
    /// </summary>
    public enum InsertResult
    {
        Success = 0,
        TooSmallRange = 1,
        RangesOverlapping = 2,
        Ignored = 3
    }
}
