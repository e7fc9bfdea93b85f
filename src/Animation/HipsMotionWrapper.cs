/*
 * Hips variant of MotionWrapper that plays and records keyframes as world displacement instead of
 * local, so the root is reproduced in world space. Both constructors only forward to the base.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    public class HipsMotionWrapper : MotionWrapper
    {
        public HipsMotionWrapper(SimpleBone target, HumanBodyBones bone) : base(target, bone) { }

        public HipsMotionWrapper(SimpleBone target, MotionContainer container) : base(target, container) { }

        public override void PlayFrame(int frame)
        {
            target.WorldDisplacement = container.Keyframes[frame];
        }

        public override void AddFrame()
        {
            container.AddFrame(target.WorldDisplacement);
        }
    }
}
