using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio
{
    /// <summary>
    /// Bone of a rig whose reference pose differs from the others: its rotations are read through
    /// the inverse of the rig's shift for this bone (and its parent's, for a local rotation) and
    /// written back with the shift, so that every rig gives the same rotations for the same posture.
    /// </summary>
    public class MultiRigBone : SimpleBone
    {
        private readonly Quaternion m_LocalShift;
        private readonly Quaternion m_WorldShift;
        /// <summary>World rotation of the parent in the rig's reference pose.</summary>
        private readonly Quaternion m_ParentShift;

        public MultiRigBone(HumanBodyBones bone, Transform transform, Quaternion localShift, Quaternion worldShift) : base(bone, transform)
        {
            m_LocalShift = localShift;
            m_WorldShift = worldShift;
            m_ParentShift = worldShift * Quaternion.Inverse(localShift);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override Quaternion InverseLocalShift()
        {
            return Quaternion.Inverse(m_LocalShift);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override Quaternion InverseWorldShift()
        {
            return Quaternion.Inverse(m_WorldShift);
        }

        public override Quaternion LocalRotation
        {
            get => m_ParentShift * Transform.localRotation * InverseWorldShift();
            set => Transform.localRotation = Quaternion.Inverse(m_ParentShift) * value * m_WorldShift;
        }

        public override Quaternion Rotation
        {
            get => Transform.rotation * InverseWorldShift();
            set => Transform.rotation = value * m_WorldShift;
        }

        public override Displacement LocalDisplacement
        {
            get => new Displacement(Transform.localPosition, LocalRotation);
            set
            {
                Transform.localPosition = value.position;
                LocalRotation = value.rotation;
            }
        }

        public override Displacement WorldDisplacement
        {
            get => new Displacement(Transform.position, Rotation);
            set
            {
                Transform.position = value.position;
                Rotation = value.rotation;
            }
        }

        public override Vector3 Up => Rotation * Vector3.up;

        public override Vector3 Right => Rotation * Vector3.right;

        public override Vector3 Forward => Rotation * Vector3.forward;
    }
}
