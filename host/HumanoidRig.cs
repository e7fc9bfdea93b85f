using System.Collections.Generic;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The humanoid prefab, a blank placeholder: a rig of transforms named like the humanoid bones
    /// at rough human offsets (facing +Z, in T-pose), with the Animator, the spawnable, and the
    /// colouring with blank renderers under the names it looks up.
    /// </summary>
    public static class HumanoidRig
    {
        /// <summary>
        /// Each bone with its parent and its offset from the parent, in metres.
        /// </summary>
        private static readonly (HumanBodyBones bone, HumanBodyBones parent, Vector3 offset)[] s_Bones =
        {
            (HumanBodyBones.Hips, HumanBodyBones.LastBone, new Vector3(0f, 1f, 0f)),
            (HumanBodyBones.Spine, HumanBodyBones.Hips, new Vector3(0f, 0.1f, 0f)),
            (HumanBodyBones.Chest, HumanBodyBones.Spine, new Vector3(0f, 0.15f, 0f)),
            (HumanBodyBones.UpperChest, HumanBodyBones.Chest, new Vector3(0f, 0.15f, 0f)),
            (HumanBodyBones.Neck, HumanBodyBones.UpperChest, new Vector3(0f, 0.1f, 0f)),
            (HumanBodyBones.Head, HumanBodyBones.Neck, new Vector3(0f, 0.1f, 0f)),
            (HumanBodyBones.LeftShoulder, HumanBodyBones.UpperChest, new Vector3(-0.05f, 0.08f, 0f)),
            (HumanBodyBones.LeftUpperArm, HumanBodyBones.LeftShoulder, new Vector3(-0.12f, 0f, 0f)),
            (HumanBodyBones.LeftLowerArm, HumanBodyBones.LeftUpperArm, new Vector3(-0.28f, 0f, 0f)),
            (HumanBodyBones.LeftHand, HumanBodyBones.LeftLowerArm, new Vector3(-0.25f, 0f, 0f)),
            (HumanBodyBones.RightShoulder, HumanBodyBones.UpperChest, new Vector3(0.05f, 0.08f, 0f)),
            (HumanBodyBones.RightUpperArm, HumanBodyBones.RightShoulder, new Vector3(0.12f, 0f, 0f)),
            (HumanBodyBones.RightLowerArm, HumanBodyBones.RightUpperArm, new Vector3(0.28f, 0f, 0f)),
            (HumanBodyBones.RightHand, HumanBodyBones.RightLowerArm, new Vector3(0.25f, 0f, 0f)),
            (HumanBodyBones.LeftUpperLeg, HumanBodyBones.Hips, new Vector3(-0.09f, -0.05f, 0f)),
            (HumanBodyBones.LeftLowerLeg, HumanBodyBones.LeftUpperLeg, new Vector3(0f, -0.42f, 0f)),
            (HumanBodyBones.LeftFoot, HumanBodyBones.LeftLowerLeg, new Vector3(0f, -0.42f, 0f)),
            (HumanBodyBones.LeftToes, HumanBodyBones.LeftFoot, new Vector3(0f, -0.05f, 0.12f)),
            (HumanBodyBones.RightUpperLeg, HumanBodyBones.Hips, new Vector3(0.09f, -0.05f, 0f)),
            (HumanBodyBones.RightLowerLeg, HumanBodyBones.RightUpperLeg, new Vector3(0f, -0.42f, 0f)),
            (HumanBodyBones.RightFoot, HumanBodyBones.RightLowerLeg, new Vector3(0f, -0.42f, 0f)),
            (HumanBodyBones.RightToes, HumanBodyBones.RightFoot, new Vector3(0f, -0.05f, 0.12f)),
        };

        /// <summary>
        /// The renderers that the colouring looks up, under the bone they dress.
        /// </summary>
        private static readonly (string name, HumanBodyBones bone)[] s_Renderers =
        {
            ("shou_4:head", HumanBodyBones.Head), ("shou_4:joint_head", HumanBodyBones.Head),
            ("shou_4:joint_neck", HumanBodyBones.Neck), ("shou_4:joint_backbone_4", HumanBodyBones.UpperChest),
            ("shou_4:chest", HumanBodyBones.UpperChest), ("shou_4:back_upper", HumanBodyBones.Chest),
            ("shou_4:joint_backbone_3", HumanBodyBones.Chest),
            ("shou_4:back_down", HumanBodyBones.Spine), ("shou_4:hip", HumanBodyBones.Hips),
            ("shou_4:collar_left", HumanBodyBones.LeftShoulder), ("shou_4:upper_arm_left", HumanBodyBones.LeftUpperArm),
            ("shou_4:down_arm_left", HumanBodyBones.LeftLowerArm), ("shou_4:polySurface6", HumanBodyBones.LeftHand),
            ("shou_4:polySurface4", HumanBodyBones.LeftHand), ("shou_4:polySurface8", HumanBodyBones.LeftHand),
            ("shou_4:polySurface10", HumanBodyBones.LeftHand), ("shou_4:polySurface9", HumanBodyBones.LeftHand),
            ("shou_4:polySurface7", HumanBodyBones.LeftHand),
            ("collar_left", HumanBodyBones.RightShoulder), ("upper_arm_left", HumanBodyBones.RightUpperArm),
            ("down_arm_left", HumanBodyBones.RightLowerArm), ("polySurface6", HumanBodyBones.RightHand),
            ("polySurface4", HumanBodyBones.RightHand), ("polySurface8", HumanBodyBones.RightHand),
            ("polySurface10", HumanBodyBones.RightHand), ("polySurface9", HumanBodyBones.RightHand),
            ("polySurface7", HumanBodyBones.RightHand),
            ("shou_4:upper_leg_left", HumanBodyBones.LeftUpperLeg), ("shou_4:down_leg_left", HumanBodyBones.LeftLowerLeg),
            ("shou_4:shoe_left", HumanBodyBones.LeftFoot), ("shou_4:toe_left", HumanBodyBones.LeftToes),
            ("shou_4:upper_leg_right", HumanBodyBones.RightUpperLeg), ("shou_4:down_leg_right", HumanBodyBones.RightLowerLeg),
            ("shou_4:shoe_right", HumanBodyBones.RightFoot), ("shou_4:toe_right", HumanBodyBones.RightToes),
        };

        /// <summary>
        /// Builds the prefab under the inactive prefab root.
        /// </summary>
        public static HumanoidSpawnable CreatePrefab()
        {
            var root = new GameObject("Humanoid");
            root.transform.SetParent(Placeholders.PrefabRoot, false);

            var bones = new Dictionary<HumanBodyBones, Transform>();
            // Parents must come before their children in s_Bones, or bones[parent] throws
            // KeyNotFoundException. LastBone marks the one bone hung straight on the root.
            foreach (var (bone, parent, offset) in s_Bones)
            {
                var transform = new GameObject(bone.ToString()).transform;
                // With worldPositionStays false each offset stays local to its parent, so offsets
                // add up along the chain. The head sits at 1 + 0.1 + 0.15 + 0.15 + 0.1 + 0.1 = 1.6
                // m, and the left hand at x = -0.05 - 0.12 - 0.28 - 0.25 = -0.7 m.
                transform.SetParent(parent == HumanBodyBones.LastBone ? root.transform : bones[parent], false);
                transform.localPosition = offset;
                // A bone listed twice would replace the earlier transform here, leaving that one
                // in the hierarchy where later children cannot reach it.
                bones[bone] = transform;
            }

            var material = new Material(Shader.Find("Standard"));
            foreach (var (name, bone) in s_Renderers)
            {
                // A MeshRenderer without a MeshFilter draws nothing. The renderers only need to
                // exist under the names the colouring looks up, and several can hang under one
                // bone (six for each hand).
                var renderer = new GameObject(name, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
                renderer.transform.SetParent(bones[bone], false);
                // Assigned as sharedMaterial, so every renderer points at the single material made
                // above instead of each getting its own copy.
                renderer.sharedMaterial = material;
            }

            // The components go on the root, not on a bone. The spawnable is added last and is
            // what the caller receives.
            root.AddComponent<Animator>().avatar = new Avatar("Placeholder");
            root.AddComponent<ParametricColors>();
            return root.AddComponent<HumanoidSpawnable>();
        }
    }
}
