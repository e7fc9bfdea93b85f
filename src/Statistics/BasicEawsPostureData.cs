/*
 * Holds the figures gathered for one BasicEawsPosture: a base value and its effect, integer effect
 * counters for asymmetry, trunk rotation, bending and far reach, float intensities for the last
 * three, and a percentage.
 */
using CYTATOR.Syverio.Ergo;

namespace CYTATOR.Syverio.Statistics
{
    public class BasicEawsPostureData
    {
        public BasicEawsPostureData(BasicEawsPosture posture)
        {
            Posture = posture;
        }

        public BasicEawsPosture Posture;
        public float BasicPosture;
        public float BasicPostureEffect;
        public int AsymmetricEffect;
        public int TrunkRotEffect;
        public float TrunkRotIntensity;
        public int BendingEffect;
        public float BendingIntensity;
        public int FarReachEffect;
        public float FarReachIntensity;
        public float BasicPosturePercent;

        /// <summary>
        /// Resets the base value, the effect counters and the percentage to zero; Posture and the
        /// three intensity fields keep their values.
        /// </summary>
        public void Clear()
        {
            BasicPosture = 0;
            BasicPostureEffect = 0;
            AsymmetricEffect = 0;
            TrunkRotEffect = 0;
            BendingEffect = 0;
            FarReachEffect = 0;
            BasicPosturePercent = 0;
        }
    }
}
