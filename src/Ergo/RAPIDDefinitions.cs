/*
 * Enumerations that index rapid assessment results: result arrays, per-side and middle-body score
 * entries, X35109 thresholds and the assessments offered in rapid mode.
 */
using CYTATOR.Syverio.Labeling;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Selects one of four result arrays: the overall one, the left side, the right side or the
    /// middle body.
    /// </summary>
    public enum RapidResultArray
    {
        ResultArray,
        LeftSideArray,
        RightSideArray,
        MiddleArray
    }

    public enum RapidScore
    {
        Left,
        Right,
        LeftUpperArm,
        RightUpperArm,
        LeftLowerArm,
        RightLowerArm,
        LeftWrist,
        RightWrist,
        Head,
        Trunk,
        Legs
    }

    public enum RapidSide
    {
        UpperArm,
        Shoulder,
        Abduction,
        SupportedArm,
        LowerArm,
        MiddleLine,
        Wrist,
        WristDeviation,
        ForearmPronoSupination,
        Muscle,
        Force
    }

    public enum RapidMiddle
    {
        Neck,
        NeckAxialRotation,
        NeckBending,
        Trunk,
        Seat,
        TrunkAxialRotation,
        TrunkBending,
        Legs,
        Muscle,
        Force,
        LegsBend
    }

    public enum X35109Threshold
    {
        Min,
        Acceptable,
        Max
    }

    /// <summary>
    /// Values match the Assessment enum's numbers for the same methods, but 3 (NIOSH) and 4
    /// (X35109) are absent, so the values are not contiguous and cannot index a dense array.
    /// </summary>
    public enum RapidAssessment
    {
        [Translation("None")]
        None = 0,
        [Translation("RULA")]
        Rula = 1,
        [Translation("REBA")]
        Reba = 2,
        [Translation("EAWS")]
        Eaws = 5,
        [Translation("Ergo square")]
        ErgoSquare = 6,
        [Translation("MURI")]
        Muri = 7,
        [Translation("Reach zones")]
        ReachZones = 8,
    }
}
