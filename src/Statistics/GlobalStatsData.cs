/*
 * Snapshot of a statistic result's three scores and reviewed-frame count, plus a duration from the
 * caller. The parameterless constructor leaves all of these at zero, and Distance is set
 * separately.
 */
namespace CYTATOR.Syverio.Statistics {
    public class GlobalStatsData {
        public readonly int MeanScore;
        public readonly int LeftMeanScore;
        public readonly int RightMeanScore;
        public readonly int Frames;
        public readonly float Duration;
        public float Distance;

        public GlobalStatsData() { }

        public GlobalStatsData(AbstractStatisticResult results, float duration) {
            MeanScore = results.MeanScore;
            LeftMeanScore = results.LeftMeanScore;
            RightMeanScore = results.RightMeanScore;
            Frames = results.ReviewedFrames;
            Duration = duration;
        }
    }
}
