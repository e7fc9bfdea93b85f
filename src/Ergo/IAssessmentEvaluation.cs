/*
 * Contract for an evaluation that reports its ergonomics criticality level.
 */
namespace CYTATOR.Syverio.Ergo
{
    public interface IAssessmentEvaluation
    {
        ErgonomicsCriticality Criticality { get; }
    }
}
