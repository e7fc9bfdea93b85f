/*
 * Turns a motion-capture animation into per-frame avatars for posture statistics. The constructor
 * gathers each tracked bone's keyframes, builds one StatisticsAssessmentAvatar per frame, shifts
 * the chest by a fixed offset, then composes parent-relative bone transforms into world space
 * starting below the hips. Only after that conversion does it derive RawPostureParameters per
 * frame and the hips' cumulative travel distance, so both read world-space data.
 */
using System.Linq;
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.Statistics
{
    public class MocapAnalyzer
    {
        /// <summary>
        /// Offset added to the chest's parent-relative position in every frame before world
        /// conversion.
        /// </summary>
        private static readonly Vector3 m_LocalSpine1Pos = new Vector3(0, 0.1125818f, 0);
        public readonly DistanceStatsData DistanceData;

        private readonly StatisticsAssessmentAvatar[] m_FrameAvatars;
        private readonly RawPostureParameters[] m_RawPostureParameters;
   
        public MocapAnalyzer(MocapAnimation mocap)
        {
            m_FrameAvatars = new StatisticsAssessmentAvatar[mocap.Frames];
            // Indexed by ToIndex; every one of the BONES_COUNT slots must be filled by a motion
            // container with at least Frames keyframes, or the per-frame copy below fails.
            Displacement[][] bonesMovement = new Displacement[StatisticsAssessmentAvatar.BONES_COUNT][];
            foreach (var motion in mocap.MotionContainers)
            {
                if (motion.Bone.IsSyverioBone())
                    bonesMovement[motion.Bone.ToIndex()] = motion.Keyframes;
            }

            for (int i = 0; i < mocap.Frames; i++)
            {
                var bonesDisplacement = new Displacement[StatisticsAssessmentAvatar.BONES_COUNT];
                for (int j = 0; j < StatisticsAssessmentAvatar.BONES_COUNT; j++)
                    bonesDisplacement[j] = new Displacement(bonesMovement[j][i]);

                m_FrameAvatars[i] = new StatisticsAssessmentAvatar(bonesDisplacement);
            }

            // Displacement objects are shared by reference, so changing position here changes each
            // avatar's stored chest data.
            foreach (var spine1Displacement in m_FrameAvatars.Select(avatar => avatar.Displacement(HumanBodyBones.Chest)))
            {
                spine1Displacement.position += m_LocalSpine1Pos;
            }

            // Returning relatives bones postions to world position (Without acount for Hips) : 
            ConvertNodeToWorldSpace(HumanBodyBones.Hips, mocap.Frames);

            // Compute RawPostureParameters
            m_RawPostureParameters = System.Array.ConvertAll(m_FrameAvatars, avatar => new RawPostureParameters(avatar));

            // Compute Cumulative Distance.
           DistanceData = new DistanceStatsData(ComputeCumulativeDistance(mocap.Frames));
        }

        public IAssessmentAvatar GetAvatar(int frame)
        {
           return m_FrameAvatars[frame];
        }

        public RawPostureParameters GetRawPostureParameters(int frame)
        {
            return m_RawPostureParameters[frame];
        }

        /*
         * Convert Mocap data from Node/Child space (Displacement of the bones are in relation to parent) to world space. (except for the hip wich is in world)
         */
        private void ConvertNodeToWorldSpace(HumanBodyBones rootBone, int framesCount)
        {
            foreach (HumanBodyBones childBone in HumanBodyBonesExtension.ChildrenBones(rootBone))
            {
                for (int i = 0; i < framesCount; i++)
                {
                    var rootTransform = GetAvatar(i).Displacement(rootBone);
                    var childTransform = GetAvatar(i).Displacement(childBone);
                    childTransform.Set(rootTransform * childTransform);
                }

                ConvertNodeToWorldSpace(childBone, framesCount);
            }
        }

        /*
         * Calculate cumulative distance.
         */
        private float[] ComputeCumulativeDistance(int framesCount)
        {
            var displacementHips = m_FrameAvatars.ConvertAllToList( avatar => avatar.Displacement(HumanBodyBones.Hips));

            var cumulativeDistance = new float[framesCount];
            cumulativeDistance[0] = 0.0f;
            for (int i = 1; i < framesCount; i++)
            {
                cumulativeDistance[i] = (displacementHips[i].position - displacementHips[i - 1].position).magnitude + cumulativeDistance[i-1];
            }
            return cumulativeDistance;
        }
    }
}
