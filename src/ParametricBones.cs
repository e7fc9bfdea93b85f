/*
 * On Awake, fills a table of bone wrappers indexed by HumanBodyBones for this object's Animator.
 * If a rig configuration file named after the avatar exists, each found bone gets its local and
 * world shifts from that file. Otherwise the wrappers are plain SimpleBone objects. Bones the
 * avatar lacks become DummyBone entries. GetShiftedBone and GetRecordBones read the table, and
 * SetUp can be called again to rebuild it for another Animator.
 */
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio
{
    [RequireComponent(typeof(Animator))]
    public class ParametricBones : MonoBehaviour
    {
        /// <summary>
        /// Index is (int)bone; slots stay null until SetUp runs, after which the loop from Hips to
        /// LastBone has filled every slot.
        /// </summary>
        private readonly SimpleBone[] m_Bones = new SimpleBone[(int)HumanBodyBones.LastBone];

        private void Awake()
        {
            SetUp(GetComponent<Animator>());
        }

        public void SetUp(Animator animator)
        {
            // The avatar name selects the configuration file, so two avatars with the same name
            // share one file.
            var multirig = LoadRigConfiguration(animator.avatar.name);
            if (multirig != null)
                LoadAnimatorBones(animator, multirig);
            else
                LoadAnimatorBones(animator);
        }

        private MultiRigConfiguration LoadRigConfiguration(string avatarName)
        {
            // For avatar "Kid" the path is MultiRigDirectory followed by "MultiRig_Kid.bin".
            var filename = MultiRigConfigurationSerializable.MultiRigDirectory + "MultiRig_" + avatarName + ".bin";
            // Returns null when CheckFile fails, which makes SetUp fall back to unshifted bones.
            return filename.CheckFile() ? MultiRigConfiguration.DeserializeMultiRig(filename) : null;
        }

        /// <summary>
        /// Should not be used, as it provides bones without any offset applied
        /// </summary>
        private void LoadAnimatorBones(Animator animator)
        {
            // Covers every HumanBodyBones value below LastBone, starting at Hips.
            for (var i = HumanBodyBones.Hips; i < HumanBodyBones.LastBone; i++)
            {
                var transform = animator.GetBoneTransform(i);
                // A null Transform tests false here, so bones the avatar does not map become
                // DummyBone with no Transform.
                m_Bones[(int)i] = transform ? new SimpleBone(i, transform) : new DummyBone(i, null);
            }
        }

        /// <summary>
        /// Must be used, otherwise no multirig adjustment computation will be applied to the output bones
        /// </summary>
        private void LoadAnimatorBones(Animator animator, MultiRigConfiguration multirig)
        {
            for (var i = HumanBodyBones.Hips; i < HumanBodyBones.LastBone; i++)
            {
                var transform = animator.GetBoneTransform(i);
                // The shift arrays are indexed the same way as m_Bones and must hold an entry for
                // every bone index.
                var bone = (int)i;
                // The cast to SimpleBone gives the conditional operator a common type for
                // MultiRigBone and DummyBone.
                m_Bones[bone] = transform ? (SimpleBone)new MultiRigBone(i, transform, multirig.LocalShifts[bone], multirig.WorldShifts[bone]) : new DummyBone(i, null);
            }
        }

        /// <summary>
        /// Public accessor to a shifted <see cref="SimpleBone"/>
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public SimpleBone GetShiftedBone(HumanBodyBones bone)
        {
            // Returns the stored instance itself, not a copy; it is null if SetUp has not run yet.
            return m_Bones[(int)bone];
        }

        /// <summary>
        /// Mainly use to retrieve bones to record for syverio avatar.record files
        /// </summary>
        public SimpleBone[] GetRecordBones()
        {
            // Returns 52 bones in this fixed order, with UpperChest last rather than next to
            // Chest. Reordering the list changes each bone's position in the result. Eyes and jaw
            // are not included.
            return new[]
            {
                m_Bones[(int)HumanBodyBones.Hips],
                m_Bones[(int)HumanBodyBones.LeftUpperLeg],
                m_Bones[(int)HumanBodyBones.RightUpperLeg],
                m_Bones[(int)HumanBodyBones.LeftLowerLeg],
                m_Bones[(int)HumanBodyBones.RightLowerLeg],
                m_Bones[(int)HumanBodyBones.LeftFoot],
                m_Bones[(int)HumanBodyBones.RightFoot],
                m_Bones[(int)HumanBodyBones.LeftToes],
                m_Bones[(int)HumanBodyBones.RightToes],
                m_Bones[(int)HumanBodyBones.Spine],
                m_Bones[(int)HumanBodyBones.Chest],
                m_Bones[(int)HumanBodyBones.Neck],
                m_Bones[(int)HumanBodyBones.Head],
                m_Bones[(int)HumanBodyBones.LeftShoulder],
                m_Bones[(int)HumanBodyBones.RightShoulder],
                m_Bones[(int)HumanBodyBones.LeftUpperArm],
                m_Bones[(int)HumanBodyBones.RightUpperArm],
                m_Bones[(int)HumanBodyBones.LeftLowerArm],
                m_Bones[(int)HumanBodyBones.RightLowerArm],
                m_Bones[(int)HumanBodyBones.LeftHand],
                m_Bones[(int)HumanBodyBones.RightHand],
                m_Bones[(int)HumanBodyBones.LeftThumbProximal],
                m_Bones[(int)HumanBodyBones.LeftThumbIntermediate],
                m_Bones[(int)HumanBodyBones.LeftThumbDistal],
                m_Bones[(int)HumanBodyBones.LeftIndexProximal],
                m_Bones[(int)HumanBodyBones.LeftIndexIntermediate],
                m_Bones[(int)HumanBodyBones.LeftIndexDistal],
                m_Bones[(int)HumanBodyBones.LeftMiddleProximal],
                m_Bones[(int)HumanBodyBones.LeftMiddleIntermediate],
                m_Bones[(int)HumanBodyBones.LeftMiddleDistal],
                m_Bones[(int)HumanBodyBones.LeftRingProximal],
                m_Bones[(int)HumanBodyBones.LeftRingIntermediate],
                m_Bones[(int)HumanBodyBones.LeftRingDistal],
                m_Bones[(int)HumanBodyBones.LeftLittleProximal],
                m_Bones[(int)HumanBodyBones.LeftLittleIntermediate],
                m_Bones[(int)HumanBodyBones.LeftLittleDistal],
                m_Bones[(int)HumanBodyBones.RightThumbProximal],
                m_Bones[(int)HumanBodyBones.RightThumbIntermediate],
                m_Bones[(int)HumanBodyBones.RightThumbDistal],
                m_Bones[(int)HumanBodyBones.RightIndexProximal],
                m_Bones[(int)HumanBodyBones.RightIndexIntermediate],
                m_Bones[(int)HumanBodyBones.RightIndexDistal],
                m_Bones[(int)HumanBodyBones.RightMiddleProximal],
                m_Bones[(int)HumanBodyBones.RightMiddleIntermediate],
                m_Bones[(int)HumanBodyBones.RightMiddleDistal],
                m_Bones[(int)HumanBodyBones.RightRingProximal],
                m_Bones[(int)HumanBodyBones.RightRingIntermediate],
                m_Bones[(int)HumanBodyBones.RightRingDistal],
                m_Bones[(int)HumanBodyBones.RightLittleProximal],
                m_Bones[(int)HumanBodyBones.RightLittleIntermediate],
                m_Bones[(int)HumanBodyBones.RightLittleDistal],
                m_Bones[(int)HumanBodyBones.UpperChest]
            };
        }
    }
}
