/*
 * NIOSH lifting inputs: lift frequency buckets and load grip quality.
 */
using UnityEngine;
using CYTATOR.Syverio.Labeling;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// Ordered from the rarest lifts to the most frequent, so a higher value means more lifts; More
    /// is the last bucket, after fifteen per minute.
    /// </summary>
    public enum LiftFrequency
    {
        EveryFiveMinutes,
        EveryTwoMinutes,
        EveryMinute,
        EveryThirtySeconds,
        EveryTwentySeconds,
        EveryFifteenSeconds,
        EveryTwelveSeconds,
        EveryTenSeconds,
        SevenPerMinute,
        EightPerMinute,
        NinePerMinute,
        TenPerMinute,
        ElevenPerMinute,
        TwelvePerMinute,
        ThirteenPerMinute,
        FourteenPerMinute,
        FifteenPerMinute,
        More
    }

    public enum LoadGripQuality
    {
        Good,
        Acceptable,
        Mediocre
    }
}
