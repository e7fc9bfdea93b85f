/*
 * Scores the three asymmetric posture factors: trunk rotation, trunk lateral bending and far
 * reach. Each factor keeps a histogram of frames per intensity bucket. Each Update call classifies
 * one measurement into a bucket with LowerNearIndex against that factor's thresholds, stores the
 * bucket's intensity as the current value, counts the frame and recomputes the factor's effect
 * from the whole histogram. The Add methods only count, so the Get methods must be called to read
 * an effect. Clear empties the histograms and zeroes every public value.
 */
using System;
using CYTATOR.Syverio.Maths;
using System.Linq;

namespace CYTATOR.Syverio.Ergo
{
    public class EawsAsymmetricEffect
    {
        #region PublicAttributes

        /// <summary>
        /// Intensity fields hold the last classified frame's intensity. Effect fields hold the
        /// score derived from all frames counted since Clear.
        /// </summary>
        public int TrunkRotationIntensity;
        public int TrunkLateralBendingIntensity;
        public int FarReachIntensity;
        public int TrunkRotationEffect;
        public int TrunkLateralBendingEffect;
        public int FarReachEffect;

        /// <summary>
        /// Caps the sum of the three effects at ASYMMETRIC_MAX. For example, 15 + 15 + 10 gives 40.
        /// </summary>
        public int AsymmetricScore =>
            Math.Min(TrunkRotationEffect + TrunkLateralBendingEffect + FarReachEffect, ASYMMETRIC_MAX);


        public const int ASYMMETRIC_MAX = 40;

        #endregion

        #region PrivateAttributes

        /// <summary>
        /// Slot i counts frames classified at intensity IntensitiesResults[i], so these arrays
        /// share its length.
        /// </summary>
        private readonly int[] m_RotationIntensityFrames = new int[IntensitiesResults.Length];
        private readonly int[] m_BendingIntensityFrames = new int[IntensitiesResults.Length];
        private readonly int[] m_ReachingIntensityFrames = new int[IntensitiesResults.Length];

        /// <summary>
        /// Thresholds on the far-reach distance index, where the trunk factors use degrees.
        /// </summary>
        private readonly float[] FarReachLevels = new float[] { 0, 0.2f, 0.6f, 0.8f };

        #endregion

        #region StaticAttributes

        /// <summary>
        /// Each bucket's intensity. The values serve both as the stored current intensity and as
        /// weights when scoring.
        /// </summary>
        public static readonly int[] IntensitiesResults = new int[] { 0, 1, 3, 5 };

        /// <summary>
        /// The duration factor is chosen by a bucket's share of frames. Its last entry bounds the
        /// trunk effects.
        /// </summary>
        public static readonly float[] TrunkDurationResults = new float[] { 0f, 1.5f, 2.5f, 3 };

        public static readonly float[] FarReachDurationResults = new float[] { 0f, 1f, 1.5f, 2 };

        /// <summary>
        /// Frame-share thresholds that select an entry of TrunkDurationResults or
        /// FarReachDurationResults.
        /// </summary>
        private static readonly float[] DurationLevels = new float[] { 0, 0.06f, 0.15f, 0.2f };

        /// <summary>
        /// Degree thresholds used by both rotation and lateral bending.
        /// </summary>
        private static readonly float[] TrunkBindingLevels = new float[] { 0, 15, 25, 30 };

        #endregion

        #region PublicMethods

        public void UpdateTrunkRotationEffect(float twist)
        {
            // Math.Abs makes a twist to either side land in the same bucket.
            int indexArea = MathMiscf.LowerNearIndex(TrunkBindingLevels, Math.Abs(twist));
            TrunkRotationIntensity = IntensitiesResults[indexArea];
            ++m_RotationIntensityFrames[indexArea];
            TrunkRotationEffect = GetTrunkRotationEffect();
        }

        public void UpdateTrunkBendingEffect(float lateral)
        {
            int indexArea = MathMiscf.LowerNearIndex(TrunkBindingLevels, Math.Abs(lateral));
            TrunkLateralBendingIntensity = IntensitiesResults[indexArea];
            ++m_BendingIntensityFrames[indexArea];
            TrunkLateralBendingEffect = GetTrunkBendingEffect();
        }

        public void UpdateFarReachEffect(float distanceIndex)
        {
            // The distance index is used with its sign, unlike the trunk angles.
            int indexArea = MathMiscf.LowerNearIndex(FarReachLevels, distanceIndex);

            FarReachIntensity = IntensitiesResults[indexArea];
            ++m_ReachingIntensityFrames[indexArea];
            FarReachEffect = GetReachingEffect();
        }

        private int AsymetricEffectCompute(int[] frames, float[] durationResult)
        {
            // The Update methods always increment a bucket before calling this; the public
            // getters can run with no frame counted, which scores 0.
            float total = frames.Sum();
            if (total == 0)
            {
                return 0;
            }
            float[] framesRatio = frames.Divide(total);
            float effectSum = 0;
            float maxIntensity = IntensitiesResults.Last();
            // For trunk factors maxDuration is 3 * 5 = 15; for far reach it is 2 * 5 = 10.
            float maxDuration = durationResult.Last() * maxIntensity;
            float upperBound = maxDuration * total;
            for (int i = 0; i < frames.Length; ++i)
            {
                // Each bucket's own share of frames selects its duration factor, so a bucket seen
                // in few frames gets a small factor.
                var indexArea = MathMiscf.LowerNearIndex(DurationLevels, framesRatio[i]);
                effectSum += durationResult[indexArea] * frames[i] * IntensitiesResults[i];
            }

            // upperBound is maxDuration * total, so the result equals effectSum / total, rounded
            // by Convert.ToInt32. If every frame sits in the top bucket and the duration lookup
            // yields its last level, a trunk factor scores 3 * 5 = 15.
            return Convert.ToInt32(effectSum / upperBound * maxDuration);
        }

        /// <summary>
        /// Frame-weighted mean of the intensities. For example, frames {2,0,0,2} give (0 + 2 * 5) /
        /// 4 = 2.5. With no frames counted, 0 / 0 yields NaN.
        /// </summary>
        private float GetIntensityApproximation(int[] frames)
        {
            float total = frames.Sum();
            float sum = 0;
            for (int i = 0; i < frames.Length; ++i)
            {
                sum += frames[i] * IntensitiesResults[i];
            }

            return sum / total;
        }

        /// <summary>
        /// Also zeroes the current intensities and effects, so AsymmetricScore reads 0 right after.
        /// </summary>
        public void Clear()
        {
            m_RotationIntensityFrames.Populate(0);
            m_BendingIntensityFrames.Populate(0);
            m_ReachingIntensityFrames.Populate(0);

            TrunkRotationIntensity = 0;
            TrunkLateralBendingIntensity = 0;
            FarReachIntensity = 0;
            
            TrunkRotationEffect = 0;
            TrunkLateralBendingEffect = 0;
            FarReachEffect = 0;
        }

        /// <summary>
        /// Maps an intensity value back to its slot in IntensitiesResults and counts one frame. The
        /// effect fields are not recomputed.
        /// </summary>
        public void AddTrunkRotationIntensity(int rotationIntensity)
        {
            int indexArea = MathMisc.LowerNearIndex(IntensitiesResults, Math.Abs(rotationIntensity));
            ++m_RotationIntensityFrames[indexArea];
        }

        public void AddTrunkBendingIntensity(int bendingIntensity)
        {
            int indexArea = MathMisc.LowerNearIndex(IntensitiesResults, Math.Abs(bendingIntensity));
            ++m_BendingIntensityFrames[indexArea];
        }

        public void AddReachingIntensity(int reachingIntensity)
        {
            int indexArea = MathMisc.LowerNearIndex(IntensitiesResults, Math.Abs(reachingIntensity));
            ++m_ReachingIntensityFrames[indexArea];
        }

        /// <summary>
        /// Recomputes from the current histogram on every call; with nothing counted it returns 0.
        /// </summary>
        public int GetTrunkRotationEffect()
        {
            return AsymetricEffectCompute(m_RotationIntensityFrames, TrunkDurationResults);
        }

        public int GetTrunkBendingEffect()
        {
            return AsymetricEffectCompute(m_BendingIntensityFrames, TrunkDurationResults);
        }

        public int GetReachingEffect()
        {
            return AsymetricEffectCompute(m_ReachingIntensityFrames, FarReachDurationResults);
        }

        public float GetTrunkRotationIntensity()
        {
            return GetIntensityApproximation(m_RotationIntensityFrames);
        }

        public float GetTrunkBendingIntensity()
        {
            return GetIntensityApproximation(m_BendingIntensityFrames);
        }

        public float GetFarReachIntensity()
        {
            return GetIntensityApproximation(m_ReachingIntensityFrames);
        }

        #endregion
    }
}
