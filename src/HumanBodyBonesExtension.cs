/*
 * Describes a humanoid skeleton as a fixed parent-to-children table over Unity's HumanBodyBones.
 * It also maps bones to compact indices and to the subset of bones the program uses.
 */
using System.Runtime.CompilerServices;

using UnityEngine;


public static class HumanBodyBonesExtension
{
	/// <summary>
	/// Returns the direct children in a tree rooted at Hips, running up through Spine, Chest and
	/// UpperChest to the neck and shoulders and down each leg and arm. Hands, feet and head have no
	/// children here. Each call allocates a new array.
	/// </summary>
	public static HumanBodyBones[] ChildrenBones(this HumanBodyBones bone)
	{
		switch (bone)
		{
			case HumanBodyBones.Hips:
				return new[] { HumanBodyBones.Spine, HumanBodyBones.LeftUpperLeg, HumanBodyBones.RightUpperLeg };
			case HumanBodyBones.LeftUpperLeg:
				return new[] { HumanBodyBones.LeftLowerLeg };
			case HumanBodyBones.RightUpperLeg:
				return new[] { HumanBodyBones.RightLowerLeg };
			case HumanBodyBones.LeftLowerLeg:
				return new[] { HumanBodyBones.LeftFoot };
			case HumanBodyBones.RightLowerLeg:
				return new[] { HumanBodyBones.RightFoot };
			case HumanBodyBones.Spine:
				return new[] { HumanBodyBones.Chest };
			case HumanBodyBones.Chest:
				return new[] { HumanBodyBones.UpperChest };
			case HumanBodyBones.UpperChest:
				return new[] { HumanBodyBones.Neck, HumanBodyBones.LeftShoulder, HumanBodyBones.RightShoulder };
			case HumanBodyBones.Neck:
				return new[] { HumanBodyBones.Head };
			case HumanBodyBones.LeftShoulder:
				return new[] { HumanBodyBones.LeftUpperArm };
			case HumanBodyBones.RightShoulder:
				return new[] { HumanBodyBones.RightUpperArm };
			case HumanBodyBones.LeftUpperArm:
				return new[] { HumanBodyBones.LeftLowerArm };
			case HumanBodyBones.RightUpperArm:
				return new[] { HumanBodyBones.RightLowerArm };
			case HumanBodyBones.LeftLowerArm:
				return new[] { HumanBodyBones.LeftHand };
			case HumanBodyBones.RightLowerArm:
				return new[] { HumanBodyBones.RightHand };
			default:
				// Leaf bones and any bone missing from the table, including fingers, toes, eyes
				// and jaw, yield an empty array.
				return new HumanBodyBones[] { };
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static int ToIndex(this HumanBodyBones bone)
	{
		// Folds the enum value by remainder into 0 to 34. For example, UpperChest, numbered 54,
		// gives 19, one past RightHand at 18, so the bones accepted by IsSyverioBone get distinct
		// indices from 0 to 19.
		return (int)bone % 35;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsSyverioBone(this HumanBodyBones bone)
	{
		// Accepts the values from Hips through RightHand, which excludes toes, eyes, jaw and
		// fingers, plus UpperChest, which is numbered after them.
		return bone <= HumanBodyBones.RightHand || bone == HumanBodyBones.UpperChest;
	}
}
