using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Posture;
using CYTATOR.Syverio.Statistics;
using UnityEngine;

namespace CYTATOR.Syverio.Labeling
{
    /// <summary>
    /// Base type for an assessment rang.
    /// </summary>
    public abstract class AssessmentRange : TimeRange, IAssessmentEvaluation
    {
        public abstract ErgonomicsCriticality Criticality { get; }
        public abstract void UpdateScore();

        public AssessmentRange(AbstractRangeLine rangeLine, RangeData rangeData) : base(rangeLine, rangeData)
        {
        }
    }

    /// <summary>
    /// Liftng NIOSH search for a specific <see cref="Ergo.LabelLine"/> evaluation.
    /// </summary>
    public class NioshRange : AssessmentRange
    {
        /// <summary>
        /// The NIOSH's Computing values.
        /// </summary>
        public readonly NioshCompute NioshCompute;

        /// <summary>
        /// The NIOSH's evaluation results.
        /// </summary>
        public readonly NioshEvaluation NioshEvaluation;

        /// <summary>
        /// Gets the criticality of the NIOSH evaluation.
        /// </summary>
        public override ErgonomicsCriticality Criticality => NioshEvaluation.Criticality;

        /// <summary>
        /// Initalize a new NIOSH judgement to a specific time range in an <see cref="Ergo.AbstractRangeLine"/>.
        /// </summary>
        /// <param name="rangeLine"> The associated <see cref="Ergo.AbstractRangeLine"/>.</param>
        /// <param name="rangeData"> The rangeData range data's.</param>
        public NioshRange(AbstractRangeLine rangeLine, RangeData rangeData) : this(rangeLine, rangeData, new NioshCompute(), new NioshEvaluation())
        {

        }

        /// <summary>Initializes this NIOSH range by copying a <seealso cref="NioshRange" />. </summary>
        /// <param name="rangeLine">        <inheritdoc cref="Ergo.TimeRange.RangeLine"/>. </param>
        /// <param name="rangeData">        <inheritdoc cref="Ergo.TimeRange.RangeData"/>. </param>
        /// <param name="nioshCompute">        <seealso cref="NioshCompute"/> values. </param>
        /// <param name="nioshEvaluation">        <seealso cref="NioshEvaluation"/> values. </param>
        private NioshRange(AbstractRangeLine rangeLine, RangeData rangeData, NioshCompute nioshCompute, NioshEvaluation nioshEvaluation) : base(rangeLine, rangeData)
        {
            NioshCompute = nioshCompute;
            NioshEvaluation = nioshEvaluation;
        }

        /// <inheritdoc cref="TimeRange.Clone()"/>
        public override TimeRange Clone()
        {
            // The clone gets its own compute and evaluation objects; its score is set by its own
            // call to UpdateScore.
            var clone = new NioshRange(RangeLine, RangeData);
            clone.SetRange(this);
            return clone;
        }

        /// <summary>
        /// Gets a new NIOSH's computing instance and already call its <seealso cref="NioshCompute.ComputeEvaluation(NioshEvaluation)"/> methods with the updated values.
        /// </summary>
        public override void UpdateScore()
        {
            StatisticsController statisticsController = MonoBehaviourSingleton<StatisticsController>.Instance;

            // The start and end frames both come from the range times; the score uses only those
            // two poses, not the frames between them.
            int startFrame = statisticsController.MocapAnimation.TimeToFrame(BeginTime);
            int endFrame = statisticsController.MocapAnimation.TimeToFrame(EndTime);
            IAssessmentAvatar startAvatar = statisticsController.MocapAnalyzer.GetAvatar(startFrame);
            IAssessmentAvatar endAvatar = statisticsController.MocapAnalyzer.GetAvatar(endFrame);

            // hips position
            NioshCompute.HipsStart = startAvatar.Position(HumanBodyBones.Hips);
            NioshCompute.HipsEnd = endAvatar.Position(HumanBodyBones.Hips);

            // hands position at start
            Vector3 leftHandPositionStart = startAvatar.Position(HumanBodyBones.LeftHand);
            Vector3 rightHandPositionStart = startAvatar.Position(HumanBodyBones.RightHand);
            NioshCompute.SetHandsAtStart(leftHandPositionStart, rightHandPositionStart);

            // hands position at end
            Vector3 leftHandPositionEnd = endAvatar.Position(HumanBodyBones.LeftHand);
            Vector3 rightHandPositionEnd = endAvatar.Position(HumanBodyBones.RightHand);
            NioshCompute.SetHandsAtEnd(leftHandPositionEnd, rightHandPositionEnd);

            // feet position
            Vector3 leftFootPosition = startAvatar.Position(HumanBodyBones.LeftFoot);
            // The feet are taken at the start pose only.
            Vector3 rightFootPosition = startAvatar.Position(HumanBodyBones.RightFoot);
            NioshCompute.SetFeetAtStart(leftFootPosition, rightFootPosition);


            // A NioshRange must belong to a LabelLine, or this cast throws.
            LabelLine currentLabelLine = (LabelLine)RangeLine;

            // grip quality
            if (currentLabelLine.GetMeasure(AssessmentMeasure.NioshGripQuality, out var outMeasure))
                NioshCompute.Grip = (LoadGripQuality)((Measure<int>)outMeasure).Value;

            // Each cast relies on the measure's default value type; a measure that is missing from
            // the line leaves the previous setting in place.
            if (currentLabelLine.GetMeasure(AssessmentMeasure.ActionFrequency, out outMeasure))
                NioshCompute.Frequency = (LiftFrequency)((Measure<int>)outMeasure).Value;

            if (currentLabelLine.GetMeasure(AssessmentMeasure.ContinuousOperationTime, out outMeasure))
                NioshCompute.HandlingDuration = (OverallTime)((Measure<int>)outMeasure).Value;

            if (currentLabelLine.GetMeasure(AssessmentMeasure.WeightHandled, out outMeasure))
                NioshCompute.Weight = ((Measure<float>)outMeasure).Value;

            if (currentLabelLine.GetMeasure(AssessmentMeasure.MaxWeightHandled, out outMeasure))
                NioshCompute.MaxWeight = ((Measure<float>)outMeasure).Value;

            // Calculate the nioshEvaluation object values.
            NioshCompute.ComputeEvaluation(NioshEvaluation);
        }
    }
}
