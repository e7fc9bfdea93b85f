/*
 * Binds a bone to a MotionContainer. AddFrame records the bone's local displacement, SaveFrame
 * turns the recording into keyframes, and PlayFrame writes a stored keyframe back onto the bone.
 */
namespace CYTATOR.Syverio.Animation
{
    public class MotionWrapper
    {
        public SimpleBone target;
        public MotionContainer container;

        public MotionWrapper(SimpleBone target, UnityEngine.HumanBodyBones bone)
        {
            this.target = target;
            container = new MotionContainer(bone);
        }

        public MotionWrapper(SimpleBone target, MotionContainer container)
        {
            this.target = target;
            this.container = container;
        }

        public virtual void PlayFrame(int frame)
        {
            // frame must be a valid index into Keyframes, which is null until SaveFrames runs or
            // the container is loaded from data.
            target.LocalDisplacement = container.Keyframes[frame];
        }

        public virtual void AddFrame()
        {
            container.AddFrame(target.LocalDisplacement);
        }

        public void SaveFrame()
        {
            container.SaveFrames();
        }

        public void ClearFrame()
        {
            container.ClearFrames();
        }
    }
}
