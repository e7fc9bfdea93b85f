using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.UI;
using UnityEngine;
using System.Runtime.CompilerServices;
using Gradient = UnityEngine.Gradient;

namespace CYTATOR.Syverio.Ergo
{
    /// <summary>
    /// Stores and manages an array for each colorable bone's color level.
    /// </summary>
    public class AvatarColorLevels
    {
        private readonly Gradient m_ColorGradient;
        private readonly int[] m_MaxColorLevels;
        private readonly int[] m_ColoredBonesLevel;

        public AvatarColorLevels(AbstractRapidAssessment assessment)
        {
            m_ColorGradient = MonoBehaviourSingleton<ColorTheme>.Instance.AvatarGradient;
            // One slot per ColoredBone value below MaxValue; bone casts must stay in that range.
            m_ColoredBonesLevel = new int[(int)ColoredBone.LastBone];
            // MaxColorLevels is read once here, so an override that builds a new array each time
            // is only copied at construction.
            m_MaxColorLevels = assessment.MaxColorLevels;

            ResetColorLevels();
        }

        /// <summary>
        /// Get color level for provided bone.
        /// </summary>
        /// <param name="bone">The desired bone.</param>
        /// <returns>The bone's color level.</returns>
        public int GetColorLevel(ColoredBone bone)
        {
            return m_ColoredBonesLevel[(int)bone];
        }

        /// <summary>
        /// Sets the color level of provided bone.
        /// </summary>
        /// <param name="bone">The bone to modify.</param>
        /// <param name="level">The level to set the bone.</param>
        public void SetColorLevel(ColoredBone bone, int level)
        {
            m_ColoredBonesLevel[(int)bone] = level;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Color GetBoneColor(ColoredBone coloredBone)
        {
            // The level is divided by the bone's maximum to give a 0 to 1 gradient position. For
            // example level 3 of 6 gives 0.5. A maximum of 0 would divide by zero.
            return m_ColorGradient.Evaluate((float)GetColorLevel(coloredBone) / m_MaxColorLevels[(int)coloredBone]);
        }

        /// <summary>
        /// Clears the color level storage.
        /// </summary>
        public void ResetColorLevels()
        {
            for (var i = 0; i < m_ColoredBonesLevel.Length; i++)
                m_ColoredBonesLevel[i] = 0;
        }
    }
}
