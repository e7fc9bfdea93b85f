/*
 * A base component for any source that drives an Animator's humanoid pose. Awake calls Load.
 * OnEnable saves the Animator's controller and clears it so the tracker controls the pose, and it
 * subscribes to the HumanoidRecordable's recorded event. OnDisable puts the controller back and
 * unsubscribes. OnDestroy calls Unload, which starts the manipulator's IK pose only when the
 * Animator has no controller. When a take is recorded, a coroutine waits until the end of that
 * frame and then writes the tracker type's name into the take's mocap entry in storage.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Record;
using System.Collections;
using UnityEngine;

namespace CYTATOR.Syverio.Tracker
{
    [RequireComponent(typeof(Animator))]
    [DisallowMultipleComponent]
    public abstract class AbstractTracker : MonoBehaviour, ITracker
    {
        /// <summary>
        /// This is looked up with GetComponent on every access rather than cached. RequireComponent
        /// guarantees that an Animator is present.
        /// </summary>
        Animator Animator
        {
            get
            {
                return GetComponent<Animator>();
            }
        }
        /// <summary>
        /// No attribute requires this component. Unload expects it to be present whenever the
        /// Animator has no controller.
        /// </summary>
        HumanoidManipulator Manipulator
        {
            get
            {
                return GetComponent<HumanoidManipulator>();
            }
        }

        /// <summary>
        /// Holds the controller that OnEnable removes until OnDisable restores it. It is null if
        /// the Animator had no controller.
        /// </summary>
        private RuntimeAnimatorController m_AnimatorBackup;

        public abstract TrackingSystem TrackerType { get; }

        /// <summary>
        /// This is true only for TrackingSystem.None, which is the type NoneTracker reports.
        /// </summary>
        public bool IsTrackerless { get { return TrackerType == TrackingSystem.None; } }

        /// <summary>
        /// Loads the tracker.
        /// </summary>
        public abstract void Load();

        protected virtual void Awake()
        {
            Load();
        }

        protected virtual void OnEnable()
        {
            //Set tracking system name when record is done
            this.GetAddComponent<Record.HumanoidRecordable>().OnHumanoidRecorded += AddTrackingSystemInfo;

            //Remove the animator controller while the tracker drives the pose, it is restored on disable
            m_AnimatorBackup = Animator.runtimeAnimatorController;
            Animator.runtimeAnimatorController = null;
        }

        protected virtual void OnDisable()
        {
            // GetComponent is enough here because OnEnable has already added the
            // HumanoidRecordable if it was missing.
            Animator.runtimeAnimatorController = m_AnimatorBackup;

            //Disconnect tracking system name
            GetComponent<Record.HumanoidRecordable>().OnHumanoidRecorded -= AddTrackingSystemInfo;
        }

        protected virtual void OnDestroy()
        {
            // Unity runs OnDisable before OnDestroy on an enabled component, so the saved
            // controller is already back when Unload checks it.
            Unload();
        }

        /// <summary>
        /// Unloads the tracker.
        /// </summary>
        public virtual void Unload()
        {
            if (!Animator.runtimeAnimatorController)
            {
                Manipulator.StartPose(CalibrationPosture.IKPose);
            }
        }

        /// <summary>
        /// Enable/Disable the tracker
        /// </summary>
        public void SetEnable(bool enabled)
        {
            // Changing enabled makes Unity call OnEnable or OnDisable, so the controller swap and
            // the event subscription follow this flag.
            this.enabled = enabled;
        }

        public abstract void Reconnect();

        void AddTrackingSystemInfo(Storage.ITake take)
        {
            StartCoroutine(C_SetTrackingSystem(take));
        }

        IEnumerator C_SetTrackingSystem(Storage.ITake take)
        {
            // The storage write happens after the end of the current frame instead of inside the
            // recorded-event callback.
            yield return new WaitForEndOfFrame();
            // The tracker is stored as its enum name, for example "SyverioMocap" for
            // SyverioMocapTracker.
            MonoBehaviourSingleton<Storage.AbstractTakeStorage>.Instance.GetMocap(take.ID).Tracking = TrackerType.ToString();
        }
    }
}
