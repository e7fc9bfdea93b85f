/*
 * A tracker that plays recorded mocap through an AnimatorReplayable obtained from the same
 * GameObject. Load puts the avatar in the standing pose, disables the manipulator's IK, and loads
 * the replayer from Path when it holds nothing yet. OpenClip loads a clip and, on its first call,
 * hooks the replayer's Stop and SetTime onto the TakeManager's unload and time events. CloseClip
 * removes those hooks. Unload re-enables the manipulator, unloads the replayer and closes the
 * clip. Enabling or disabling the tracker also enables or disables the replayer.
 */
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.Tracker
{
    public class SyverioMocapTracker : AbstractTracker
    {
        /// <summary>
        /// Records whether the TakeManager events are currently hooked. It keeps repeated OpenClip
        /// calls from subscribing twice and lets CloseClip unsubscribe only once.
        /// </summary>
        bool m_ClipOpened = false;

        public AnimatorReplayable MocapReplayer
        {
            get
            {
                // This is fetched through GetAddComponent on every access, so reading Path or
                // MocapReplayer goes through the same call.
                return gameObject.GetAddComponent<AnimatorReplayable>();
            }
        }

        public string Path
        {
            get
            {
                return MocapReplayer.Path;
            }
            set
            {
                MocapReplayer.Path = value;
            }
        }

        public override TrackingSystem TrackerType
        {
            get
            {
                return TrackingSystem.SyverioMocap;
            }
        }

        public TrackingSystem LastTrackingSystem { get; set; }

        public override void Load()
        {
            var humanoidManipulator = gameObject.GetAddComponent<HumanoidManipulator>();
            humanoidManipulator.ApplyPoseImmediately(CalibrationPosture.Standing);

            //Disable IK because animation already contains IK and procedural IK overwrite recorded animation
            humanoidManipulator.Disable(null);

            // Loading happens only when the replayer has no wrappers and Path is not null, empty
            // or whitespace. A clip that is already loaded is therefore left as it is.
            if (MocapReplayer.GetWrappers().IsEmpty() && !string.IsNullOrWhiteSpace(Path))
            {
                MocapReplayer.LoadFromPath();
                MocapReplayer.AutoUpdate = true;
            }
        }

        public override void Unload()
        {
            // The base Unload runs first, while the manipulator is still disabled from Load, and
            // only then is the manipulator re-enabled.
            base.Unload();

            GetComponent<HumanoidManipulator>().Enable();
            MocapReplayer.Unload();
            CloseClip();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            MocapReplayer.enabled = true;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            MocapReplayer.enabled = false;
        }

        /// <summary>
        /// Reconnect this instance to receive.
        /// </summary>
        public override void Reconnect()
        {
		}

        public void OpenClip(MocapAnimation clip)
        {
            MocapReplayer.Load(clip);

            if (!m_ClipOpened)
            {
                m_ClipOpened = true;
                Record.TakeManager tm = MonoBehaviourSingleton<Record.TakeManager>.Instance;
                // Subscribing once here ties replay to the take: unloading a take stops the
                // replayer, and each time update of the take replayer sets the mocap time.
                tm.OnTakeUnloaded += MocapReplayer.Stop;
                tm.Replayer.OnTimeUpdated += MocapReplayer.SetTime;
            }
        }

        public void CloseClip()
        {
            if (m_ClipOpened)
            {
                m_ClipOpened = false;
                Record.TakeManager tm = MonoBehaviourSingleton<Record.TakeManager>.Instance;
                // If the TakeManager or its Replayer is already gone, for example during teardown,
                // the flag is still cleared but nothing is unsubscribed.
                if (tm && tm.Replayer)
                {
                    tm.OnTakeUnloaded -= MocapReplayer.Stop;
                    tm.Replayer.OnTimeUpdated -= MocapReplayer.SetTime;
                }
            }
        }
    }
}
