/*
 * Drives a humanoid avatar's skeleton toward target poses over several frames, and saves or loads
 * per-bone calibration offsets. Public calls such as StartPose or LoadCalibrationFile only fill
 * one of two goal sets and raise a flag; Update then moves the bones a fraction of the way each
 * frame, and drops a set once its counted achieved goals equal its size. Rotation goals act on
 * bones handed out by the avatar's ParametricBones, while position goals act on the Animator's
 * bone transforms. While a take is loaded through TakeManager, the replaying flag stops all of
 * this, and the pending goals are discarded.
 */
using System.Collections.Generic;
using UnityEngine;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;

namespace CYTATOR.Syverio.Tracker
{
    [RequireComponent(typeof(SyverioAvatar))]
    public class HumanoidManipulator : MonoBehaviour
    {
        /// <summary>
        /// One bone's target local rotation. It has no Equals override, so the HashSet compares
        /// goals by reference, and two goals for the same bone would both be kept and both applied.
        /// </summary>
        private class BoneRotationGoal
        {
            public SimpleBone Bone;
            public Quaternion Rotation;
            /// <summary>
            /// Once true it is never reset by Update, so a goal stays counted even if the bone
            /// later drifts off its target.
            /// </summary>
            public bool Achieved;

            /// <summary>
            /// The target is identity, meaning the bone's local rotation returns to its rest
            /// orientation.
            /// </summary>
            public BoneRotationGoal(SimpleBone bone)
            {
                Bone = bone;
                Rotation = Quaternion.identity;
                Achieved = false;
            }

            /// <summary>
            /// The rotation is given as Euler degrees; Quaternion.Euler applies Z, then X, then Y,
            /// so for example (12, 4, 74) is not three independent turns.
            /// </summary>
            public BoneRotationGoal(SimpleBone bone, Vector3 rotation)
            {
                Bone = bone;
                Rotation = Quaternion.Euler(rotation);
                Achieved = false;
            }
        }

        #region Constants
        /// <summary>
        /// These bounds feed only the inspector Range attribute; SetHeight and SetHeightFromSlider
        /// do not clamp to them.
        /// </summary>
        const float MIN_HEIGHT = 1.5f;
        const float MAX_HEIGHT = 1.95f;
        #endregion

        #region Inspector
        public CalibrationPosture calibration = CalibrationPosture.NPose;
        [Range(MIN_HEIGHT, MAX_HEIGHT)]
        public float height = 1.8f;
        public Sexe sexe;
        #endregion

        /// <summary>
        /// Position goals, filled only by LoadCalibrationFile and consumed by the lerp phase of
        /// Update.
        /// </summary>
        HashSet<BoneGoal> bonesLerping = new HashSet<BoneGoal>();
        HashSet<BoneRotationGoal> bonesRotate = new HashSet<BoneRotationGoal>();

        /// <summary>
        /// Scales only the rotation blend; the position blend in Update uses Time.deltaTime alone.
        /// </summary>
        [Range(1.0f, 8.0f)]
        public float lerpSpeed = 2f;

        #region Privates and Protecteds
        SyverioAvatar m_Avatar;
        #endregion

        /// <summary>
        /// Set while a take is loaded (see Disable); it makes Update return before touching any
        /// bone.
        /// </summary>
        private bool replaying = false;
        /// <summary>
        /// Each flag marks that its goal set still has work for Update; a flag can stay true with
        /// an empty set, and the next valid Update then sees 0 == 0 and clears it.
        /// </summary>
        private bool lerp = false;
        private bool rotate = false;

        void Awake()
        {
            m_Avatar = GetComponent<SyverioAvatar>();
        }

        void Start()
        {
            // An IK pose is queued at start only in play mode, and only if StartPose's Animator
            // checks pass.
            if (Application.isPlaying)
            {
                StartPose(CalibrationPosture.IKPose);
            }
        }

        void OnEnable()
        {
            // The subscription happens only if a TakeManager exists at enable time; one created
            // later is not hooked up until the component is re-enabled.
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;
                // Loading a take freezes this component and unloading releases it, so bone edits
                // don't fight the replay.
                takeManager.OnTakeLoaded += Disable;
                takeManager.OnTakeUnloaded += Enable;
            }
        }

        void OnDisable()
        {
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;
                takeManager.OnTakeLoaded -= Disable;
                takeManager.OnTakeUnloaded -= Enable;
            }
        }

        void Update()
        {
            // No work when replaying or when neither phase is active, so idle frames cost one
            // check.
            if (replaying || (lerp == false && rotate == false))
            {
                return;
            }

            // This warning repeats every frame while a phase is pending and ParametricBones stays
            // null; the goal sets are kept.
            if (m_Avatar.ParametricBones == null)
            {
                Debug.LogWarning("HumanoidManipulator: ParametricBones is not initialized. Can not get avatar bones.");
            }
            else if (m_Avatar.Animator && m_Avatar.Animator.isActiveAndEnabled && m_Avatar.Animator.avatar)
            {
                if (lerp)
                {
                    int boneGoalAchieved = 0;

                    foreach (BoneGoal boneGoal in bonesLerping)
                    {
                        Transform boneTransform = m_Avatar.Animator.GetBoneTransform(boneGoal.Bone);

                        if (boneTransform)
                        {
                            // The hips goal moves the Animator's whole GameObject in world space
                            // in one step, instead of blending a local position.
                            if (boneGoal.Bone == HumanBodyBones.Hips)
                            {
                                m_Avatar.Animator.gameObject.transform.position = boneGoal.Position;
                                boneGoal.Achieved = true;
                            }
                            else
                            {
                                // Each frame closes the fraction deltaTime of the remaining gap;
                                // at 0.02 s per frame that is 2 %, so the offset decays about like
                                // e^-t and ends only through Vector3 ==, which in Unity tolerates
                                // a tiny difference.
                                boneTransform.localPosition = Vector3.Lerp(boneTransform.localPosition, boneGoal.Position, Time.deltaTime);

                                if (boneTransform.localPosition == boneGoal.Position)
                                {
                                    boneGoal.Achieved = true;
                                }
                            }

                            // Only goals whose bone transform was found in this frame add to the
                            // count; the else branch below marks a goal achieved without counting
                            // it.
                            if (boneGoal.Achieved)
                            {
                                boneGoalAchieved += 1;
                            }
                        }
                        else
                        {
                            boneGoal.Achieved = true;
                        }
                    }

                    // The phase ends when every counted goal is achieved. Goals already achieved
                    // stay in the set and keep being re-applied until then.
                    if (bonesLerping.Count == boneGoalAchieved)
                    {
                        lerp = false;
                        bonesLerping.Clear();
                    }
                }

                if (rotate)
                {
                    int boneGoalAchieved = 0;

                    foreach (BoneRotationGoal boneRotationGoal in bonesRotate)
                    {
                        // The blend factor is deltaTime times lerpSpeed: with lerpSpeed 2 and 0.02
                        // s per frame, 4 % of the remaining angle is closed each frame.
                        boneRotationGoal.Bone.LocalRotation = Quaternion.Lerp(boneRotationGoal.Bone.LocalRotation, boneRotationGoal.Rotation, Time.deltaTime * lerpSpeed);

                        // Approximately decides when a bone counts as having arrived, since Lerp
                        // alone approaches the target without reaching it exactly.
                        if (boneRotationGoal.Bone.LocalRotation.Approximately(boneRotationGoal.Rotation))
                        {
                            boneRotationGoal.Achieved = true;
                        }

                        if (boneRotationGoal.Achieved)
                        {
                            boneGoalAchieved += 1;
                        }
                    }

                    // When every rotation goal has arrived, the set is emptied and the flag is
                    // cleared, so Update goes idle.
                    if (bonesRotate.Count == boneGoalAchieved)
                    {
                        rotate = false;
                        bonesRotate.Clear();
                    }
                }
            }
            else
            {
                bonesLerping.Clear();
                bonesRotate.Clear();
            }
        }

        /// <summary>
        /// Each pose builder adds 22 rotation goals: shoulders, arms, hands, the spine chain, the
        /// head, legs, feet and toes. Left and right values are mirrored by flipping signs. The IK
        /// pose leaves most bones at identity, turns the lower arms by ±32° about Y, and bends each
        /// leg by -3°, +6° and -3° about X at hip, knee and foot. It relies on StartPose to clear
        /// the set and raise the rotate flag.
        /// </summary>
        private void IKPose()
        {
            var parametricBones = m_Avatar.ParametricBones;
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerArm), new Vector3(0, 32f, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerArm), new Vector3(0, -32f, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Hips)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Spine)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Chest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.UpperChest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Neck)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Head)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperLeg), new Vector3(-3f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerLeg), new Vector3(6f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftFoot), new Vector3(-3f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperLeg), new Vector3(-3f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerLeg), new Vector3(6f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightFoot), new Vector3(-3f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftToes)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightToes)));
        }

        /// <summary>
        /// Identity for all bones except the upper arms, which get +90° and -90° about Z.
        /// </summary>
        private void NPose()
        {
            var parametricBones = m_Avatar.ParametricBones;
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperArm), new Vector3(0, 0, 90)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperArm), new Vector3(0, 0, -90)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Hips)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Spine)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Chest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.UpperChest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Neck)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Head)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftFoot)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightFoot)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftToes)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightToes)));
        }

        /// <summary>
        /// Every listed bone goes back to an identity local rotation.
        /// </summary>
        private void TPose()
        {
            var parametricBones = m_Avatar.ParametricBones;
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerArm)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Hips)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Spine)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Chest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.UpperChest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Neck)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Head)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftFoot)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerLeg)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightFoot)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftToes)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightToes)));
        }

        /// <summary>
        /// The arms are lowered (upper arms 12, ±4, ±74 degrees) with the elbows bent ±52° about Y,
        /// the spine is tilted -2° about X, and both legs get large mirrored Y turns at hip and
        /// knee.
        /// </summary>
        private void Standing()
        {
            var parametricBones = m_Avatar.ParametricBones;
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperArm), new Vector3(12f, 4, 74f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerArm), new Vector3(0, 52, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftHand), new Vector3(0, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightShoulder)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperArm), new Vector3(12f, -4, -74f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerArm), new Vector3(0, -52, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightHand)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Hips)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Spine), new Vector3(-2f, 0, 0)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Chest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.UpperChest)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Neck)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.Head)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftUpperLeg), new Vector3(-2f, -86f, 10f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftLowerLeg), new Vector3(15, 102f, 6f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftFoot), new Vector3(-6f, -16f, 0f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightUpperLeg), new Vector3(-2f, 86f, -10f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightLowerLeg), new Vector3(15, -102f, -6f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightFoot), new Vector3(-6f, 16f, 0f)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.LeftToes)));
            bonesRotate.Add(new BoneRotationGoal(parametricBones.GetShiftedBone(HumanBodyBones.RightToes)));
        }

        /// <summary>
        /// Uses the inspector's calibration field as the pose.
        /// </summary>
        public void StartPose()
        {
            StartPose(calibration);
        }

        public void StartPose(CalibrationPosture pose)
        {
            // Nothing happens if the Animator or its avatar is missing, so the goals and flags
            // stay as they were.
            if (m_Avatar.Animator != null && m_Avatar.Animator.avatar != null)
            {
                // With a controller assigned, the Animator would drive the bones itself, so the
                // pose is refused with a log message and nothing is cleared.
                if (m_Avatar.Animator.runtimeAnimatorController)
                {
                    Debug.Log(string.Format("{0} : Can't apply {1}. Remove Controller from Animator", nameof(HumanoidManipulator), pose));
                    return;
                }

                // The old goals are dropped before the flag is raised. For None the set stays
                // empty, and the next valid Update finishes the phase at once.
                bonesRotate.Clear();
                rotate = true;

                switch (pose)
                {
                    case CalibrationPosture.None:
                        break;

                    case CalibrationPosture.NPose:
                        NPose();
                        break;

                    case CalibrationPosture.TPose:
                        TPose();
                        break;

                    case CalibrationPosture.IKPose:
                        IKPose();
                        break;

                    case CalibrationPosture.Standing:
                        Standing();
                        break;
                }
            }
        }

        /// <summary>
        /// The same goals as StartPose, but written in one step. If StartPose returned early, goals
        /// left in the set from an earlier call are the ones applied and then cleared. The rotate
        /// flag is turned off either way.
        /// </summary>
        public void ApplyPoseImmediately(CalibrationPosture pose)
        {
            StartPose(pose);
            rotate = false;

            foreach (var boneRotationGoal in bonesRotate)
            {
                boneRotationGoal.Bone.LocalRotation = boneRotationGoal.Rotation;
            }

            bonesRotate.Clear();
        }

        /// <summary>
        /// Records the local position of every humanoid bone the Animator maps, and writes them
        /// with the height, sexe and avatar name through HumanoidCalibrationIO. It dereferences the
        /// Animator and its avatar with no null check.
        /// </summary>
        public void GenerateHumanSizeData()
        {
            CalibrationSettings calibrationSettings = new CalibrationSettings()
            {
                Height = height,
                Sexe = sexe,
                AvatarName = m_Avatar.Animator.avatar.name
            };

            HashSet<BoneGoal> clibrationBones = new HashSet<BoneGoal>();

            // The loop runs over the enum values from 0 up to, but not including, LastBone; bones
            // the avatar doesn't map return no transform and are skipped.
            for (HumanBodyBones i = 0; i < HumanBodyBones.LastBone; i++)
            {
                Transform boneTransform = m_Avatar.Animator.GetBoneTransform(i);

                if (boneTransform)
                {
                    BoneGoal bone = new BoneGoal(i, boneTransform.localPosition);
                    clibrationBones.Add(bone);
                }
            }

            HumanoidCalibrationIO io = new HumanoidCalibrationIO();
            io.GenerateHumanSizeData(calibrationSettings, clibrationBones);
        }

        /// <summary>
        /// Replaces the position goals with the set that HumanoidCalibrationIO returns for the
        /// current height, sexe and avatar name, then starts the lerp phase in Update.
        /// </summary>
        public void LoadCalibrationFile()
        {
            // This only empties the old set, which is then replaced by the loaded one.
            bonesLerping.Clear();

            CalibrationSettings calibrationSettings = new CalibrationSettings()
            {
                Height = height,
                Sexe = sexe,
                AvatarName = m_Avatar.Animator.avatar.name
            };

            HumanoidCalibrationIO io = new HumanoidCalibrationIO();
            bonesLerping = io.LoadCalibrationFile(calibrationSettings);
            lerp = true;
        }

        public void Enable()
        {
            replaying = false;
        }

        /// <summary>
        /// The take parameter is not used; its default lets the method also be called with no
        /// argument. The flags are left as they are, so after Enable the next valid Update sees
        /// empty sets and ends both phases.
        /// </summary>
        public void Disable( Take take = null )
        {
            bonesLerping.Clear();
            bonesRotate.Clear();
            replaying = true;
        }

        public void SetHeightFromSlider(float value)
        {
            // Maps slider units to metres at 5 cm each: 36 gives 1.8, 30 gives 1.5 and 39 gives
            // 1.95.
            SetHeight(value*5/100 );
        }

        public void SetHeight(float value)
        {
            height = value;
        }

        public void SetSexe(Sexe value)
        {
            sexe = value;
        }

        /// <summary>
        /// The integer is cast with no range check, so a value outside the enum is stored as is.
        /// </summary>
        public void SetSexe(int value)
        {
            sexe = (Sexe)value;
        }
    }
}
