/*
 * Option sets for labeling: an activity kind whose values are single bits, and two scales numbered
 * from zero.
 */
namespace CYTATOR.Syverio.Labeling {
    /// <summary>
    /// The values 1, 2 and 4 are distinct bits, so they can be OR-ed together once cast to int.
    /// </summary>
    public enum RebaActivity {
        MainlyStaticPosture = 1,
        RepeatedOperation = 2,
        WideGesture = 4
    }

    public enum X35Frequency {
        OneHour = 0,
        FiveMinutes = 1,
        OneMinute = 2,
        ThirtySeconds = 3
    }
    public enum X35DistanceCoef
    {
        Automatic = 0,
        Short = 1,
        Medium = 2,
        Long = 3,
        VeryLong = 4
    }
}
