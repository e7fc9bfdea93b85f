/*
 * Contract for anything that exposes a read-only MentalScore rating.
 */
namespace CYTATOR.Syverio.Checklist
{
    public interface IAppraisable
    {
        MentalScore MentalScore { get; }
    }
}
