/*
 * Holds per-bone rotation offsets for a humanoid rig and stores them in, or loads them from, a
 * protobuf file through a serializable counterpart. The Animator constructor captures the rig's
 * current local and world rotations. Serialize writes them, and DeserializeMultiRig reads them
 * back and returns null on any failure.
 */
using System;
using System.IO;
using UnityEngine;

namespace CYTATOR.Syverio.Animation
{
    public class MultiRigConfiguration
    {
        /// <summary>
        /// Both arrays have one slot per HumanBodyBones value below LastBone and are indexed by
        /// casting the bone enum to int.
        /// </summary>
        public Quaternion[] LocalShifts = new Quaternion[(int)HumanBodyBones.LastBone];
        public Quaternion[] WorldShifts = new Quaternion[(int)HumanBodyBones.LastBone];

        public MultiRigConfiguration()
        {
        }

        public MultiRigConfiguration(Animator animator)
        {
            for (int i = 0; i < (int)HumanBodyBones.LastBone; i++)
            {
                // A bone the avatar lacks gives a null transform and is stored as identity, so
                // every slot gets a value.
                Transform transform = animator.GetBoneTransform((HumanBodyBones)i);
                LocalShifts[i] = transform ? transform.localRotation : Quaternion.identity;
                WorldShifts[i] = transform ? transform.rotation : Quaternion.identity;
            }
        }

        /// <summary>
        /// Serialize multi rig configuration
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool Serialize(string path)
        {
            bool serialized = false;
            MultiRigConfigurationSerializable serializable = new(this);

            // FileMode.Create replaces any existing file at the path.
            using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    ProtoBuf.Serializer.Serialize(fileStream, serializable);
                    fileStream.Flush();
                    // Set only after the serializer returns without throwing; on an exception the
                    // message is logged and false is returned.
                    serialized = true;
                }
                catch (Exception e)
                {
                    Debug.Log("Can't save MultiRigConfigurationSerializable.\n" + e.Message);
                }
            }

            return serialized;
        }

        /// <summary>
        /// Deserialize multi rig from file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static MultiRigConfiguration DeserializeMultiRig(string path)
        {
            // An empty path or a missing file is logged and returns null without opening a stream.
            if (string.IsNullOrEmpty(path))
            {
                Debug.Log("MultiRigConfiguration : [Deserialize] Path is empty");
                return null;
            }

            if (!File.Exists(path))
            {
                Debug.Log($"MultiRigConfiguration : [Deserialize] File doesn't exist at {path}");
                return null;
            }

            // If parsing throws, null is returned, as for an empty path or a missing file.
            MultiRigConfiguration multiRigConfiguration = null;

            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                try
                {
                    multiRigConfiguration =
                        ProtoBuf.Serializer.Deserialize<MultiRigConfigurationSerializable>(fileStream)
                            .ToMultiRigConfiguration();
                    fileStream.Flush();
                }
                catch (Exception e)
                {
                    Debug.Log("MultiRigConfiguration : " + e.Message);
                }
            }

            return multiRigConfiguration;
        }
    }
}
