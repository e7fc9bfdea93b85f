using UnityEngine;

namespace CYTATOR.Syverio
{
    /// <summary>
    /// Stands for a bone that the rig lacks: it has no transform, reads as the identity and
    /// ignores what is written to it, so that recording and scoring go on without the bone.
    /// </summary>
    public class DummyBone : SimpleBone
    {
        public DummyBone(HumanBodyBones bone, Transform transform) : base(bone, transform)
        {
        }

        public override Quaternion LocalRotation
        {
            get => Quaternion.identity;
            set { }
        }

        public override Quaternion Rotation
        {
            get => Quaternion.identity;
            set { }
        }

        public override Displacement LocalDisplacement
        {
            get => Displacement.Identity;
            set { }
        }

        public override Displacement WorldDisplacement
        {
            get => Displacement.Identity;
            set { }
        }

        public override Vector3 Up => Vector3.up;

        public override Vector3 Right => Vector3.right;

        public override Vector3 Forward => Vector3.forward;
    }
}
