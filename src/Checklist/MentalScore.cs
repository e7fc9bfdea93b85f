/*
 * Three-level rating: Good, Average and Bad, valued 0 to 2 in that order.
 */
namespace CYTATOR.Syverio.Checklist
{
    public enum MentalScore
    {
        Good,
        Average,
        Bad
    }
}
