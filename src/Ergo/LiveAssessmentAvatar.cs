/*
 * Adapts a ParametricBones set to the abstract assessment avatar. Each direction, position and
 * displacement query reads the shifted bone that GetShiftedBone returns, and UpdateParameters
 * hands this avatar to the posture parameters so they can read from it.
 */
using UnityEngine;

namespace CYTATOR.Syverio.Ergo
{
    public class LiveAssessmentAvatar : AbstractAssessmentAvatar
    {
        /// <summary>
        /// Contains the Posture Parameters of an ergonomic assessment avatar.
        /// </summary>
        public RawPostureParameters PostureParameters { get; }

        /// <summary>
        /// A representation of an Ergonomic Assessment avatar, which can be used to label certain assessment measures.
        /// </summary>
        public LabelParameters LabelParameters { get; }

        public ParametricBones Bones { get; }

        /// <summary>
        /// The posture and label containers are created new for each avatar; only the bone set
        /// comes from the caller.
        /// </summary>
        public LiveAssessmentAvatar(ParametricBones bones)
        {
            PostureParameters = new RawPostureParameters();
            LabelParameters = new LabelParameters();
            Bones = bones;
        }

        /// <summary>
        /// Passes this avatar itself to the posture parameters.
        /// </summary>
        public void UpdateParameters()
        {
            PostureParameters.UpdateFromAvatar(this);
        }

        public override Vector3 Up(HumanBodyBones bone)
        {
            return Bones.GetShiftedBone(bone).Up;
        }

        public override Vector3 Right(HumanBodyBones bone)
        {
            return Bones.GetShiftedBone(bone).Right;
        }

        public override Vector3 Forward(HumanBodyBones bone)
        {
            return Bones.GetShiftedBone(bone).Forward;
        }

        public override Vector3 Position(HumanBodyBones bone)
        {
            // Position and Displacement both come from WorldDisplacement, so the two always agree
            // for the same bone.
            return Bones.GetShiftedBone(bone).WorldDisplacement.position;
        }

        public override Displacement Displacement(HumanBodyBones bone)
        {
            return Bones.GetShiftedBone(bone).WorldDisplacement;
        }

        /// <summary>
        /// Unlike the overrides, this returns the scene Transform of the shifted bone rather than a
        /// derived value.
        /// </summary>
        public Transform GetBone(HumanBodyBones bone)
        {
            return Bones.GetShiftedBone(bone).Transform;
        }
    }
}
