/*
 * Holds one bone's keyframes. Recording appends to a private list through AddFrame, and SaveFrames
 * copies that list into the Keyframes array that playback indexes. A container loaded from
 * serialized data gets Keyframes directly. Equality and hash use only the bone, so a HashSet keeps
 * at most one container per bone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    public class MotionContainer : IEquatable<MotionContainer>
    {
        public readonly HumanBodyBones Bone;

        private readonly List<Displacement> m_TempKeyframe;

        public Displacement[] Keyframes { get; private set; }

        public MotionContainer(HumanBodyBones bone)
        {
            Bone = bone;

            m_TempKeyframe = new List<Displacement>();
        }

        /// <summary>
        /// The serialized bone string must name a HumanBodyBones member, or Enum.Parse throws.
        /// </summary>
        public MotionContainer(MotionContainerSerializable motionContainerSerializable) : this((HumanBodyBones)Enum.Parse(typeof(HumanBodyBones), motionContainerSerializable.bone))
        {
            Keyframes = Array.ConvertAll(motionContainerSerializable.keyframes, displacementSerializable => displacementSerializable.ToDisplacement());
        }

        public bool Equals(MotionContainer motionContainer)
        {
            return motionContainer != null && Bone == motionContainer.Bone;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MotionContainer);
        }

        public override int GetHashCode()
        {
            return (int)Bone;
        }

        public void AddFrame(Displacement displacement)
        {
            m_TempKeyframe.Add(displacement);
        }

        public void SaveFrames()
        {
            // Snapshots the recorded list. Frames added later reach Keyframes only when SaveFrames
            // runs again.
            Keyframes = new Displacement[m_TempKeyframe.Count];
            m_TempKeyframe.CopyTo(Keyframes);
        }

        public void ClearFrames()
        {
            Keyframes = null;
            m_TempKeyframe.Clear();
        }
    }
}
