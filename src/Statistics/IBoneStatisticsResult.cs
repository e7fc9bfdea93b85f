/*
 * Result contract that exposes mean limb values and occurrence data as a 2-D grid of integer
 * arrays.
 */
namespace CYTATOR.Syverio.Statistics
{
    public interface IBoneStatisticsResult
    {
        float[] GetMeanLimbsData();
        int[,][] GetOccurrenceData();
    }
}
