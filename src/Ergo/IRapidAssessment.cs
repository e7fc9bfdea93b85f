/*
 * Contract for a rapid ergonomic assessment. It computes from raw posture parameters, label
 * parameters and an assessment avatar, and exposes its score, type, color levels and
 * criticalities.
 */
using CYTATOR.Syverio.Labeling;

namespace CYTATOR.Syverio.Ergo
{
    public interface IRapidAssessment
    {
        AbstractAssessmentScore Score { get; }
        RapidAssessment AssessmentType { get; }
        int[] MaxColorLevels { get; }
        int[] Criticalities { get; }

        T GetScore<T>()
            where T : AbstractAssessmentScore;

        void Compute(RawPostureParameters rawPostureParameters, LabelParameters labelParameters,
            IAssessmentAvatar assessmentAvatar);

        void UpdateColorLevels();
    }
}
