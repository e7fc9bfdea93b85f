/*
 * Scores the basic EAWS postures by how long each one is held. It counts frames per posture. For
 * each posture it takes the share of TotalFrames, finds a column in BasicPostureDurations and
 * reads that posture's row of basicPostureScoreArray. SetBasicPostureScore is the per-frame entry
 * point: it counts one frame, picks the body-support variants for rows 2 and 3 and recomputes
 * every posture's effect.
 */
using System;
using System.Linq;
using CYTATOR.Syverio.Maths;
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    public class EawsPostureEffect
    {
        #region PublicAttributes

        /// <summary>
        /// Divisor for the duration share. EawsCompute keeps it at 1 or more, and until it is
        /// raised each counted frame is a share of 1.
        /// </summary>
        public int TotalFrames = 1;
         
        public float[] BasicPostureEffects { get; } = new float[EnumExtension.Count<BasicEawsPosture>()];

        public int[] BasicPostureFrameCount { get; } = new int[EnumExtension.Count<BasicEawsPosture>()];
        
        public int PostureFrameSum => BasicPostureFrameCount.Sum();
        
        /// <summary>
        /// Convert.ToInt32 rounds to nearest with ties to even, so a float sum of 2.5 gives 2.
        /// </summary>
        public int BasicPostureSum => Convert.ToInt32(BasicPostureEffects.Sum());

        public float BasicPostureFloatSum => BasicPostureEffects.Sum();

        #endregion

        #region ProtectedAttributes

        /// <summary>
        /// Row i belongs to posture value i, and its 11 columns pair with BasicPostureDurations.
        /// The loop in SetBasicPostureScore reads one row per BasicEawsPosture member, so there
        /// must be at least that many rows.
        /// </summary>
        protected float[][] basicPostureScoreArray =
        {
            new float[] { 0f,   0.0f,  0.0f,  0.0f,  0.0f,  0.5f,  1.0f,  1.0f,  1.0f,  1.5f,  2.0f },
            new float[] { 0f,   0.7f,  1.0f,  1.5f,  2.0f,  3.0f,  4.0f,  6.0f,  8.0f, 11.0f, 13.0f },
            new float[] { 0f,   2.0f,  3.0f,  5.0f,  7.0f,  9.5f, 12.0f, 18.0f, 23.0f, 32.0f, 40.0f },
            new float[] { 0f,   3.3f,  5.0f,  8.5f, 12.0f, 17.0f, 21.0f, 30.0f, 38.0f, 51.0f, 63.0f },
            new float[] { 0f,   3.3f,  5.0f,  8.5f, 12.0f, 17.0f, 21.0f, 30.0f, 38.0f, 51.0f, 63.0f },
            new float[] { 0f,   5.3f,  8.0f, 14.0f, 19.0f, 26.0f, 33.0f, 47.0f, 60.0f, 80.0f,100.0f },
            new float[] { 0f,   0.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.0f,  0.5f,  1.0f,  1.5f,  2.0f },
            new float[] { 0f,   0.0f,  0.0f,  0.5f,  1.0f,  1.5f,  2.0f,  3.0f,  4.0f,  5.5f,  7.0f },
            new float[] { 0f,   0.7f,  1.0f,  1.5f,  2.0f,  3.0f,  4.0f,  6.0f,  8.0f, 11.0f, 13.0f },
            new float[] { 0f,   2.7f,  4.0f,  7.0f, 10.0f, 13.0f, 16.0f, 23.0f, 30.0f, 40.0f, 50.0f },
            new float[] { 0f,   4.0f,  6.0f, 10.0f, 14.0f, 20.0f, 25.0f, 35.0f, 45.0f, 60.0f, 75.0f },
            new float[] { 0f,   3.3f,  5.0f,  7.0f,  9.0f, 12.0f, 15.0f, 21.0f, 27.0f, 36.0f, 45.0f },
            new float[] { 0f,   4.0f,  6.0f, 10.0f, 14.0f, 20.0f, 25.0f, 35.0f, 45.0f, 60.0f, 75.0f },
            new float[] { 0f,   6.0f,  9.0f, 16.0f, 23.0f, 33.0f, 43.0f, 62.0f, 80.0f,108.0f,135.0f },
            new float[] { 0f,   6.0f,  9.0f, 15.0f, 21.0f, 29.0f, 37.0f, 53.0f, 68.0f, 91.0f,113.0f },
            new float[] { 0f,   6.7f, 10.0f, 22.0f, 33.0f, 50.0f, 66.0f,113.0f,113.0f,113.0f,113.0f },

        };

        protected readonly float[] StandingBent = { 0f, 2.0f, 3.0f, 5.0f, 7.0f, 9.5f, 12.0f, 18.0f, 23.0f, 32.0f, 40.0f };
        /// <summary>
        /// The body-support variants have lower values than the unsupported rows.
        /// </summary>
        protected readonly float[] StandingBentSupport = { 0f, 1.3f, 2.0f, 3.5f, 5.0f, 6.5f, 8.0f, 12.0f, 15.0f, 20.0f, 25.0f };
        protected readonly float[] StandingStronglyBent = { 0f, 3.3f, 5.0f, 8.5f, 12.0f, 17.0f, 21.0f, 30.0f, 38.0f, 51.0f, 63.0f };
        protected readonly float[] StandingStronglyBentSupport = { 0f, 2.0f, 3.0f, 5.0f, 7.0f, 9.5f, 12.0f, 18.0f, 23.0f, 31.0f, 38.0f };

        /// <summary>
        /// Each entry is a share of TotalFrames; the matching column index selects the score.
        /// </summary>
        protected readonly float[] BasicPostureDurations =
            { 0, 0.05f, 0.075f, 0.1f, 0.15f, 0.2f, 0.27f, 0.33f, 0.50f, 0.67f, 0.83f };

        #endregion

        #region PublicMethods

        public void SetBasicPostureScore(BasicEawsPosture posture, bool bodySupport)
        {
            ++BasicPostureFrameCount[(int)posture];
            // Rows 2 and 3 are replaced by reference on every call. Writing into them therefore
            // changes these readonly arrays.
            basicPostureScoreArray[2] = bodySupport ? StandingBentSupport : StandingBent;
            basicPostureScoreArray[3] = bodySupport ? StandingStronglyBentSupport : StandingStronglyBent;

            for (int i = 0; i < BasicPostureFrameCount.Length; ++i)
            {
                // Counts can exceed TotalFrames, so the share can rise above 1. For example, 120
                // of 1000 frames gives 0.12, between the thresholds 0.1 and 0.15.
                int index = MathMiscf.LowerNearIndex(BasicPostureDurations, ((float)BasicPostureFrameCount[i]) / TotalFrames);

                BasicPostureEffects[i] = basicPostureScoreArray[i][index];
            }
        }

        /// <summary>
        /// The share here uses frames counted so far, not TotalFrames as in SetBasicPostureScore,
        /// so the column can differ. With nothing counted, the ratio is 0 / 0, which is NaN.
        /// </summary>
        public float GetPostureEffect(BasicEawsPosture posture)
        {
            int index = MathMiscf.LowerNearIndex(BasicPostureDurations, GetPostureRatio(posture));
            return basicPostureScoreArray[(int)posture][index];
        }

        public float GetPostureRatio(BasicEawsPosture posture)
        {
            return ((float)BasicPostureFrameCount[(int)posture]) / PostureFrameSum;
        }

        /// <summary>
        /// Leaves rows 2 and 3 as last set and leaves TotalFrames unchanged.
        /// </summary>
        public void Clear()
        {
            BasicPostureEffects.Populate(0);
            BasicPostureFrameCount.Populate(0);
        }

        #endregion
    }
}
