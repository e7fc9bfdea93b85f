/*
 * Records world-space keyframes with a fixed offset removed: the offset is measured once at
 * construction and then subtracted from every frame that AddFrame captures.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    public class ARKitHipsMotionWrapper : HipsMotionWrapper
    {
        private Displacement m_OffsetDisplacement = Displacement.Identity;
        private readonly Vector3 INITIAL_POSITION = new Vector3(0, 1.11f, 0);

        public ARKitHipsMotionWrapper(SimpleBone target, HumanBodyBones bone) : base(target, bone)
        {
            // The check uses the target's own bone, not the bone argument. For any other bone the
            // offset stays Identity.
            if (target.Bone.Equals(HumanBodyBones.Hips))
                m_OffsetDisplacement = target.WorldDisplacement - new Displacement(INITIAL_POSITION, Quaternion.identity);
        }

        public override void AddFrame()
        {
            container.AddFrame(target.WorldDisplacement - m_OffsetDisplacement);
        }
    }
}
