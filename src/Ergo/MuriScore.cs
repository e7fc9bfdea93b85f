/*
 * Score categories of a MURI assessment, from trunk posture to lifted weight.
 */
namespace CYTATOR.Syverio.Ergo
{
    public enum MuriScore
    {
        Trunk,
        TrunkLateralBending,
        WristAltitude,
        Legs,
        WristTwist,
        LiftGrip,
        TrunkTwist,
        Walk,
        LiftWeight
    }
}
