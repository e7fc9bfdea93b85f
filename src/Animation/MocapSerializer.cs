using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    /// Class which handles the serialization of captured head, hips
    /// and hands reference frames at each simulation step. Can be
    /// transposed on 3D model to reconstitute motions.
    public class MocapSerializer
    {
        /// Stores motions wrappers which hold motion variables
        private readonly HashSet<MotionWrapper> m_Wrappers = new();

        /// Boolean parameter which represents object
        /// ready state in order to start serialize datas
        public bool IsReady => m_Wrappers.Count > 0;

        #region API

        /// <summary>
        /// Initialize motion database with neuron bones or mocap rig
        /// </summary>
        /// <param name="bones"></param>
        public void Initialize(SimpleBone[] bones)
        {
            // Hips get the HipsMotionWrapper subtype and every other bone gets a plain
            // MotionWrapper. The wrappers of a previous recording are dropped first.
            m_Wrappers.Clear();
            foreach (SimpleBone bone in bones)
                if (bone.Bone == HumanBodyBones.Hips)
                    m_Wrappers.Add(new HipsMotionWrapper(bone, HumanBodyBones.Hips));
                else
                    m_Wrappers.Add(new MotionWrapper(bone, bone.Bone));
        }

        /// <summary>
        /// Add frame data in buffer
        /// </summary>
        public void AddFrame()
        {
            // Buffers one frame per wrapper. With no wrappers, IsReady is false and nothing is
            // recorded.
            foreach (MotionWrapper mWrapper in m_Wrappers)
                mWrapper.AddFrame();
        }

        /// <summary>
        /// Serialize current motions to file in <paramref name="filePath"/>
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="frames"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        public long Serialize(string filePath, int frames, float duration)
        {
            // Save current frames
            foreach (MotionWrapper mWrapper in m_Wrappers)
                mWrapper.SaveFrame();

            // Create serializable motion animations
            MocapAnimationSerializable mocapAnimation = new MocapAnimationSerializable(frames, duration);
            // Containers are added in HashSet enumeration order, so the file's container order is
            // not tied to the bone array order.
            foreach (MotionWrapper motionWrapper in m_Wrappers)
            {
                MotionContainerSerializable motionContainer = new MotionContainerSerializable(motionWrapper.container);
                mocapAnimation.containers.Add(motionContainer);
            }

            // Stays 0 if serialization throws. A return of 0 therefore signals failure, though the
            // file may already exist, created empty or partly written by FileMode.Create.
            long fileSize = 0;
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    ProtoBuf.Serializer.Serialize(fileStream, mocapAnimation);
                    // Length is read before the stream is disposed, so it is the size written by
                    // this call.
                    fileSize = fileStream.Length;
                    fileStream.Flush();
                }
                catch (Exception e)
                {
                    Debug.LogError($"MocapSerializer: Can't save mocap, {e.Message}.");
                }
            }

            return fileSize;
        }

        /// <summary>
        /// Clear motion wrapper display buffer
        /// </summary>
        public void ClearData()
        {
            // Clears only the wrappers' frame buffers. The wrappers stay, so IsReady is unchanged.
            foreach (MotionWrapper mWrapper in m_Wrappers)
                mWrapper.ClearFrame();
        }

        #endregion
    }
}
