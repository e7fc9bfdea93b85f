/*
 * Fills an X35109Evaluation for a labeled time span of the motion capture held by the
 * StatisticsController singleton. ComputeEvaluation converts the span to frames and reads the
 * label's measures into factor fields on the evaluation. It then derives a travel distance and a
 * hand-height factor from per-frame analyzer data and multiplies the two smallest factors into one
 * combined factor. That combined factor scales one table row per threshold index: mass and tonnage
 * tables when carrying, force and hold tables otherwise. The factor helpers return values from 0.2
 * to 1 and keep no state.
 */
namespace CYTATOR.Syverio.Ergo
{
    public class X35109Compute
    {
        /// <summary>
        /// ComputeEvaluation indexes the rows of each table by threshold index i. Force and hold
        /// tables have four columns picked by the frequency value, and the tonnage table has nine
        /// columns picked by Duration, so those values must stay within 0..3 and 0..8.
        /// </summary>
        private static readonly float[] m_MassReferences = { 5f, 15f, 25f };
        private static readonly float[,] m_ForceReferences =
        {
            { 11f, 10f, 8f, 6 },
            { 21f, 19f, 16f, 12 },
            { 27f, 24f, 20f, 15 },
        };
        private static readonly float[,] m_HoldReferences =
        {
            { 7f,  6f,  5f,  4f },
            { 10f, 9f,  8f,  6f },
            { 17f, 15f, 12f, 9f },
        };

        private static readonly float[,] m_TonsReferences =
        {
            { 0.03f, 1f, 1.3f, 1.6f, 2f, 2.2f, 2.5f, 2.8f, 3 },
            { 0.09f, 2.5f, 3.4f, 4.2f, 5f, 5.6f, 6.2f, 6.8f, 7.5f },
            { 0.14f, 4f, 5.3f, 6.6f, 8f, 9f, 10f, 11f, 12f },
        };

        public void ComputeEvaluation(X35109Evaluation x35109Evaluation, Labeling.LabelLine label, float beginTime,
            float endTime)
        {
            var statisticsController = Common.MonoBehaviourSingleton<Statistics.StatisticsController>.Instance;

            var beginFrame = statisticsController.MocapAnimation.TimeToFrame(beginTime);
            var endFrame = statisticsController.MocapAnimation.TimeToFrame(endTime);

            // The distance is the difference of two cumulative samples, so both frames must be
            // valid indices of CumulativeDistance.
            var computedDistance = statisticsController.MocapAnalyzer.DistanceData.CumulativeDistance[endFrame]
                - statisticsController.MocapAnalyzer.DistanceData.CumulativeDistance[beginFrame];

            // Manipulation must be assigned before IsCarrying and IsDisplacing are read below,
            // because both derive from it. A missing measure yields movement type 0.
            x35109Evaluation.Manipulation = (Labeling.MovementType)(label.GetMeasure(Labeling.AssessmentMeasure.MovementType, out var measure)
                ? ((Labeling.Measure<int>)measure).Value
                : 0);
            x35109Evaluation.HandFactor = GetHandFactor(label.GetMeasure(Labeling.AssessmentMeasure.OneHandManipulation, out measure) && ((Labeling.Measure<bool>)measure).Value);
            x35109Evaluation.ConditionFactor = GetConditionFactor(label.GetMeasure(Labeling.AssessmentMeasure.ManipulationConditions, out measure) ? ((Labeling.Measure<int>)measure).Value : 0);
            x35109Evaluation.EnvironmentFactor = GetConditionFactor(label.GetMeasure(Labeling.AssessmentMeasure.OperationEnvironment, out measure) ? ((Labeling.Measure<int>)measure).Value : 0);
            x35109Evaluation.OrganizationFactor = GetOrganizationFactor(label.GetMeasure(Labeling.AssessmentMeasure.OrganizationConstraints, out measure) ? ((Labeling.Measure<int>)measure).Value : 0);
            x35109Evaluation.Duration = label.GetMeasure(Labeling.AssessmentMeasure.X35WorkDurationHours, out measure) ? ((Labeling.Measure<int>)measure).Value : 0;
            // Without a pull frequency measure, the frequency falls back to enum value 1,
            // replacing whatever ForceFrequency held.
            x35109Evaluation.ForceFrequency = (Labeling.X35Frequency)(label.GetMeasure(Labeling.AssessmentMeasure.X35PullFrequency, out measure) ? ((Labeling.Measure<int>)measure).Value : 1);
            x35109Evaluation.WeightHandled = label.GetMeasure(Labeling.AssessmentMeasure.WeightHandled, out measure) ? ((Labeling.Measure<float>)measure).Value : 0f;

            // Automatic means the measured distance is used. A labeled lifting distance overrides
            // it only when carrying, and a pulling distance only when pushing or pulling.
            var distanceCoef = Labeling.X35DistanceCoef.Automatic;

            if (x35109Evaluation.IsCarrying && label.GetMeasure(Labeling.AssessmentMeasure.X35LiftingDistance, out measure))
                distanceCoef = (Labeling.X35DistanceCoef)((Labeling.Measure<int>)measure).Value;
            else if (x35109Evaluation.IsDisplacing && label.GetMeasure(Labeling.AssessmentMeasure.X35PullingDistance, out measure))
                distanceCoef = (Labeling.X35DistanceCoef)((Labeling.Measure<int>)measure).Value;

            x35109Evaluation.Distance = GetDistance(x35109Evaluation.Manipulation, distanceCoef, computedDistance);
            x35109Evaluation.DistanceFactor = GetDistanceFactor(x35109Evaluation.Manipulation, x35109Evaluation.Distance);
            x35109Evaluation.VerticalFactor = ComputeVerticalFactor(x35109Evaluation.IsCarrying, beginFrame, endFrame);

            // Factors builds a new array on each read, so sorting it here leaves the evaluation's
            // own factor fields untouched.
            var factors = x35109Evaluation.Factors;

            System.Array.Sort(factors);

            // Only the two lowest factors count. Example: vertical 1, distance 0.8, condition 0.7,
            // environment 1, organization 0.9 and hand 0.6 sort to 0.6, 0.7 and so on, giving
            // 0.42.
            var combinedFactor = factors[0] * factors[1];

            var count = EnumExtension.Count<X35109Threshold>();
            var duration = x35109Evaluation.Duration;
            var frequency = (int)x35109Evaluation.ForceFrequency;

            // With 0.42, carrying gives Results[0] = 0.42 × 5 = 2.1. Otherwise, at frequency 1,
            // Results[0] = 0.42 × 10 = 4.2 and HoldResults[0] = 0.42 × 6 = 2.52. The array not
            // used in each case is zeroed, so no earlier values remain.
            if (x35109Evaluation.IsCarrying)
                for (var i = 0; i < count; i++)
                {
                    x35109Evaluation.Results[i] = combinedFactor * m_MassReferences[i];
                    x35109Evaluation.TonnageResults[i] = combinedFactor * m_TonsReferences[i, duration];
                    x35109Evaluation.HoldResults[i] = 0f;
                }
            else
                for (var i = 0; i < count; i++)
                {
                    x35109Evaluation.Results[i] = combinedFactor * m_ForceReferences[i, frequency];
                    x35109Evaluation.TonnageResults[i] = 0f;
                    x35109Evaluation.HoldResults[i] = combinedFactor * m_HoldReferences[i, frequency];
                }

            x35109Evaluation.X35Factor = combinedFactor;
        }

        /// <summary>
        /// The tests run in order, so a height on a shared edge such as 0.75 or 1.1 takes the first
        /// range that accepts it. For example, 0.5 gives 0.8, while 1.6 or 0.2 gives 0.4.
        /// </summary>
        private float GetVerticalFactor(float height)
        {
            if (height.IsBetween(0.75f, 1.1f))
                return 1f;
            if (height.IsBetween(0.4f, 0.75f) || height.IsBetween(1.1f, 1.4f))
                return 0.8f;
            return 0.4f;
        }

        /// <summary>
        /// No flags gives 1, a HammingWeight of at most one gives 0.8, and anything higher gives
        /// 0.7.
        /// </summary>
        private float GetConditionFactor(int flags)
        {
            if (flags == 0)
                return 1f;
            return Maths.MathMisc.HammingWeight(flags) <= 1 ? 0.8f : 0.7f;
        }

        private float GetOrganizationFactor(int flags)
        {
            return flags == 0 ? 1f : 0.9f;
        }

        private float GetHandFactor(bool oneHandManipulation)
        {
            return oneHandManipulation ? 0.6f : 1.0f;
        }

        /// <summary>
        /// When carrying, the worst factor found at the lowest or highest hand height decides.
        /// Otherwise the mean height of both hands over the frames is scored.
        /// </summary>
        private float ComputeVerticalFactor(bool transportation, int start, int end)
        {
            var mocapAnalyzer = Common.MonoBehaviourSingleton<Statistics.StatisticsController>.Instance.MocapAnalyzer;

            if (transportation)
            {
                // Min and max start at the left hand of the start frame, then take in both hands
                // of every frame from start up to, but not including, end.
                var min = mocapAnalyzer.GetAvatar(start).Position(UnityEngine.HumanBodyBones.LeftHand).y;
                var max = min;
                for (var i = start; i < end; i++)
                {
                    var left = mocapAnalyzer.GetAvatar(i).Position(UnityEngine.HumanBodyBones.LeftHand).y;
                    var right = mocapAnalyzer.GetAvatar(i).Position(UnityEngine.HumanBodyBones.RightHand).y;

                    min = UnityEngine.Mathf.Min(min, left, right);
                    max = UnityEngine.Mathf.Max(max, left, right);
                }

                // Example: a lowest hand at 0.5 and a highest at 1.2 both give 0.8, so the result
                // is 0.8; a highest of 1.5 lowers it to 0.4.
                return UnityEngine.Mathf.Min(GetVerticalFactor(min), GetVerticalFactor(max));
            }
            else
            {
                // Example over two frames with hands at 1.0 and 0.9 in each: the sum is 3.8,
                // halving gives 1.9, and dividing by 2 frames gives 0.95, so the factor is 1.
                var heightSum = 0f;
                for (var i = start; i < end; i++)
                {
                    heightSum += mocapAnalyzer.GetAvatar(i).Position(UnityEngine.HumanBodyBones.LeftHand).y
                        + mocapAnalyzer.GetAvatar(i).Position(UnityEngine.HumanBodyBones.RightHand).y;
                }

                // Each frame adds two hands, so the sum is halved and then divided by the frame
                // count. When start equals end the divisor is zero and the float result is NaN,
                // which reaches the lowest factor.
                return GetVerticalFactor(heightSum / 2 / (end - start));
            }
        }

        /// <summary>
        /// The fixed labels map to preset distances that sit exactly on GetDistanceFactor's
        /// thresholds, so Short, Medium, Long and VeryLong land in the first to fourth bands.
        /// Automatic, unlisted labels and other movement types return the measured distance.
        /// </summary>
        private float GetDistance(Labeling.MovementType manipulation, Labeling.X35DistanceCoef distance, float computedDistance)
        {
            switch (manipulation)
            {
                case Labeling.MovementType.Transportation:
                    switch (distance)
                    {
                        case Labeling.X35DistanceCoef.Automatic:
                            return computedDistance;
                        case Labeling.X35DistanceCoef.Short:
                            return 0f;
                        case Labeling.X35DistanceCoef.Medium:
                            return 2f;
                        case Labeling.X35DistanceCoef.Long:
                            return 5f;
                        case Labeling.X35DistanceCoef.VeryLong:
                            return 10f;
                    }

                    break;
                case Labeling.MovementType.PushOrPull:
                    switch (distance)
                    {
                        case Labeling.X35DistanceCoef.Automatic:
                            return computedDistance;
                        case Labeling.X35DistanceCoef.Short:
                            return 0f;
                        case Labeling.X35DistanceCoef.Medium:
                            return 10f;
                        case Labeling.X35DistanceCoef.Long:
                            return 30f;
                        case Labeling.X35DistanceCoef.VeryLong:
                            return 60f;
                    }

                    break;
            }

            return computedDistance;
        }

        /// <summary>
        /// The bands use strict less-than, so a distance equal to a threshold gets the lower
        /// factor: carrying 2 gives 0.8 and pushing 30 gives 0.6. Movement types other than these
        /// two return 1.
        /// </summary>
        private float GetDistanceFactor(Labeling.MovementType manipulation, float distance)
        {
            switch (manipulation)
            {
                case Labeling.MovementType.Transportation:
                    if (distance < 2f)
                        return 1f;
                    if (distance < 5f)
                        return 0.8f;
                    if (distance < 10f)
                        return 0.6f;
                    return 0.2f;
                case Labeling.MovementType.PushOrPull:
                    if (distance < 10f)
                        return 1f;
                    if (distance < 30f)
                        return 0.8f;
                    if (distance < 60f)
                        return 0.6f;
                    return 0.2f;
            }

            return 1f;
        }
    }
}
