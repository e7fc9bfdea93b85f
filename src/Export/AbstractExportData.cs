/*
 * Holds one exported row's common values: time stamp, raw posture parameters and activity name.
 * Subclasses extend SetData to pull their own scores from the assessment score passed in.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Export
{
    public abstract class AbstractExportData
    {
        public float TimeStamp;
        public RawPostureParameters PostureParameters;
        public string Activity;

        /// <summary>
        /// The base version ignores assessmentScore; subclasses read their score columns from it.
        /// </summary>
        public virtual void SetData(float timeStamp, RawPostureParameters postureParameters, AbstractAssessmentScore assessmentScore, string activityName = "")
        {
            TimeStamp = timeStamp;
            PostureParameters = postureParameters;
            Activity = activityName;
        }

        /// <summary>
        /// Returns the array element, or 0 when index is at or past the end; for a 5-element array,
        /// index 7 gives 0.
        /// </summary>
        protected int GetResult(int[] array, int index)
        {
            return index < array.Length ? array[index] : default;
        }
    }
}
