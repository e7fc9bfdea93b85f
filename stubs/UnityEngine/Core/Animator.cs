// Stand-in for the engine's Animator component and humanoid types (UnityEngine): bone lookup by name on a placeholder rig, avatar and controller as data.
using System;

namespace UnityEngine
{
    /// <summary>Bones of a humanoid, with the engine's numbers.</summary>
    public enum HumanBodyBones
    {
        Hips = 0,
        LeftUpperLeg = 1,
        RightUpperLeg = 2,
        LeftLowerLeg = 3,
        RightLowerLeg = 4,
        LeftFoot = 5,
        RightFoot = 6,
        Spine = 7,
        Chest = 8,
        Neck = 9,
        Head = 10,
        LeftShoulder = 11,
        RightShoulder = 12,
        LeftUpperArm = 13,
        RightUpperArm = 14,
        LeftLowerArm = 15,
        RightLowerArm = 16,
        LeftHand = 17,
        RightHand = 18,
        LeftToes = 19,
        RightToes = 20,
        LeftEye = 21,
        RightEye = 22,
        Jaw = 23,
        LeftThumbProximal = 24,
        LeftThumbIntermediate = 25,
        LeftThumbDistal = 26,
        LeftIndexProximal = 27,
        LeftIndexIntermediate = 28,
        LeftIndexDistal = 29,
        LeftMiddleProximal = 30,
        LeftMiddleIntermediate = 31,
        LeftMiddleDistal = 32,
        LeftRingProximal = 33,
        LeftRingIntermediate = 34,
        LeftRingDistal = 35,
        LeftLittleProximal = 36,
        LeftLittleIntermediate = 37,
        LeftLittleDistal = 38,
        RightThumbProximal = 39,
        RightThumbIntermediate = 40,
        RightThumbDistal = 41,
        RightIndexProximal = 42,
        RightIndexIntermediate = 43,
        RightIndexDistal = 44,
        RightMiddleProximal = 45,
        RightMiddleIntermediate = 46,
        RightMiddleDistal = 47,
        RightRingProximal = 48,
        RightRingIntermediate = 49,
        RightRingDistal = 50,
        RightLittleProximal = 51,
        RightLittleIntermediate = 52,
        RightLittleDistal = 53,
        UpperChest = 54,
        LastBone = 55,
    }

    /// <summary>Description of a rig. Stand-in: built from its name and kind by the host.</summary>
    public class Avatar : Object
    {
        private readonly bool m_IsHuman;
        private readonly bool m_IsValid;

        /// <summary>Stand-in only: the engine builds avatars when importing models.</summary>
        public Avatar(string name, bool isHuman = true, bool isValid = true)
        {
            this.name = name;
            m_IsHuman = isHuman;
            m_IsValid = isValid;
        }

        /// <summary>True for a humanoid avatar.</summary>
        public bool isHuman => m_IsHuman;

        /// <summary>True when the avatar is usable.</summary>
        public bool isValid => m_IsValid;
    }

    /// <summary>An animation controller asset. Stand-in: a named placeholder; nothing is animated.</summary>
    public class RuntimeAnimatorController : Object
    {
        /// <summary>Stand-in only: the engine creates controllers as assets.</summary>
        public RuntimeAnimatorController(string name = "")
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Drives a rig. Here nothing is animated: a humanoid avatar maps each bone to the descendant transform named
    /// after the bone (the HumanBodyBones member name).
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Transform[] m_BoneCache = new Transform[(int)HumanBodyBones.LastBone];
        private Avatar m_Avatar;
        private RuntimeAnimatorController m_Controller;

        /// <summary>The rig description; bones resolve only for a human avatar.</summary>
        public Avatar avatar
        {
            get { return m_Avatar; }
            set { m_Avatar = value; }
        }

        /// <summary>The controller asset (kept as data).</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        /// <summary>True when the avatar is human.</summary>
        public bool isHuman => m_Avatar != null && m_Avatar.isHuman;

        /// <summary>The transform of a humanoid bone: the descendant named like the bone; null without a human avatar or when missing.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (humanBoneId < 0 || humanBoneId >= HumanBodyBones.LastBone)
            {
                throw new IndexOutOfRangeException("humanBoneId must be between 0 and " + HumanBodyBones.LastBone);
            }
            if (!isHuman || m_GameObject == null)
            {
                return null;
            }
            string boneName = humanBoneId.ToString();
            Transform cached = m_BoneCache[(int)humanBoneId];
            if (cached != null && cached.name == boneName && cached != transform && cached.IsChildOf(transform))
            {
                return cached;
            }
            Transform found = FindDescendant(transform, boneName);
            m_BoneCache[(int)humanBoneId] = found;
            return found;
        }

        private static Transform FindDescendant(Transform parent, string boneName)
        {
            foreach (Transform child in parent.m_Children)
            {
                if (child.name == boneName)
                {
                    return child;
                }
            }
            foreach (Transform child in parent.m_Children)
            {
                Transform found = FindDescendant(child, boneName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
