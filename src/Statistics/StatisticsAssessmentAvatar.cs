/*
 * Exposes one frame's bone transforms through the assessment-avatar interface, answering every
 * query from a displacement array indexed by the bone's ToIndex value.
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics
{
    public class StatisticsAssessmentAvatar : AbstractAssessmentAvatar
    {
        /// <summary>
        /// Expected length of the displacement array; every index ToIndex returns must fall below
        /// it.
        /// </summary>
        public const int BONES_COUNT = 20;
        private readonly Displacement[] m_BonesDisplacements;

        public StatisticsAssessmentAvatar(Displacement[] bonesDisplacement )
        {
            m_BonesDisplacements = bonesDisplacement;
        }

        /// <summary>
        /// Up, Right and Forward rotate the matching unit axis by the bone's stored rotation.
        /// </summary>
        public override Vector3 Up(HumanBodyBones bone)
        {
            return m_BonesDisplacements[bone.ToIndex()].rotation * Vector3.up;
        }

        public override Vector3 Right(HumanBodyBones bone)
        {
            return m_BonesDisplacements[bone.ToIndex()].rotation * Vector3.right;
        }

        public override Vector3 Forward(HumanBodyBones bone)
        {
            return m_BonesDisplacements[bone.ToIndex()].rotation * Vector3.forward;
        }

        public override Vector3 Position(HumanBodyBones bone)
        {
            return m_BonesDisplacements[bone.ToIndex()].position;
        }

        /// <summary>
        /// Returns the stored instance itself, so callers can alter this avatar's data through it.
        /// </summary>
        public override Displacement Displacement(HumanBodyBones bone)
        {
            return m_BonesDisplacements[bone.ToIndex()];
        }
    }
}
