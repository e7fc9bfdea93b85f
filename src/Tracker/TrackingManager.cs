/*
 * Decides which tracker component drives each humanoid avatar and swaps it on request. Trackers
 * are components on the avatar object: LoadTracker replaces one of a different kind, UnloadTracker
 * removes it, and both report through the loaded and unloaded events. Humanoids get the default
 * tracker when spawned or at Start, and loading a take puts the focused avatar on the mocap
 * tracker, which remembers the prior system so unloading the take can return to it.
 * LoadFocusedTracker, UnloadTracker and CheckTracker do nothing while the take manager records or
 * replays. It also lets the user pick a mocap file for an avatar's mocap replayer.
 */
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.UI.Popups;
using JetBrains.Annotations;
using UnityEngine;

namespace CYTATOR.Syverio.Tracker
{
    //==================================================
    public class TrackingManager : MonoBehaviourSingleton<TrackingManager>
    {
        /// <summary>
        /// Whitelist checked by LoadTracker; a system missing here can't be loaded even if
        /// GetTrackerComponentType maps it to a type.
        /// </summary>
        [SerializeField] private TrackingSystem[] m_AvailableTrackingSystems = new TrackingSystem[]
            { TrackingSystem.None, TrackingSystem.SyverioMocap };

        /// <summary>
        /// Loaded onto new or trackerless humanoids and used when a take unloads without a mocap
        /// tracker on the focused avatar; if it is absent from the list above, LoadTracker returns
        /// null and nothing loads.
        /// </summary>
        [SerializeField] private TrackingSystem m_DefaultTrackingSystem = default;

        public TrackingSystem[] AvailableTrackingSystems => m_AvailableTrackingSystems;

        //==================================================
        private GameObject AvatarObject
        {
            // Read fresh on every access, so it follows focus changes; null when nothing is
            // focused or the focused avatar was destroyed.
            get
            {
                SyverioAvatar focusedAvatar = ErgoController.Instance.FocusedAvatar;
                return focusedAvatar ? focusedAvatar.gameObject : null;
            }
        }

        //==================================================
        private AbstractTracker Tracker
        {
            get
            {
                SyverioAvatar focusedAvatar = ErgoController.Instance.FocusedAvatar;
                return focusedAvatar ? focusedAvatar.GetComponent<AbstractTracker>() : null;
            }
        }

        //==================================================
        public event System.Action<GameObject, TrackingSystem> OnTrackingSystemLoaded;
        public event System.Action<GameObject, TrackingSystem> OnTrackingSystemUnloaded;

        //==================================================
        private void OnEnable()
        {
            // Handlers are attached only to managers that already exist, and OnDisable removes the
            // same ones so none outlive this component.
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;
                takeManager.OnTakeLoaded += LoadMocapAnimation;
                takeManager.OnTakeUnloaded += UnloadMocapAnimation;
            }

            if (DeviceSpawner.Exists)
            {
                DeviceSpawner.Instance.OnHumanoidInstantiated += CheckTracker;
            }
        }

        //==================================================
        private void Start()
        {
            // OnHumanoidInstantiated reports only later spawns, so humanoids already present get
            // their tracker checked here.
            if (DeviceSpawner.Exists)
            {
                List<AbstractSpawnable> humans = DeviceSpawner.Instance.GetHumans().ToList();
                foreach (AbstractSpawnable human in humans)
                {
                    CheckTracker(human.gameObject);
                }
            }
        }

        //==================================================
        private void OnDisable()
        {
            if (TakeManager.Exists)
            {
                TakeManager takeManager = TakeManager.Instance;
                takeManager.OnTakeLoaded -= LoadMocapAnimation;
                takeManager.OnTakeUnloaded -= UnloadMocapAnimation;
            }

            if (DeviceSpawner.Exists)
            {
                DeviceSpawner.Instance.OnHumanoidInstantiated -= CheckTracker;
            }
        }

        //==================================================
        public void LoadFocusedTracker(TrackingSystem tracking)
        {
            GameObject avatar = AvatarObject;
            TakeManager takeManager = TakeManager.Instance;
            // A missing avatar or an active recording or replay makes this a silent no-op, keeping
            // the tracker fixed while a take is in use.
            if (avatar && !takeManager.Recorder.Recording && !takeManager.Replayer.Replaying)
            {
                LoadTracker(avatar, tracking);
            }
        }

        //==================================================
        public void UnloadFocusedTracker()
        {
            GameObject avatar = AvatarObject;
            if (avatar)
            {
                UnloadTracker(avatar);
            }
        }

        //==================================================
        public AbstractTracker LoadTracker(GameObject avatarObject, TrackingSystem trackingSystem)
        {
            // Rejection here returns null without raising either event.
            if (!m_AvailableTrackingSystems.Contains(trackingSystem))
            {
                return null;
            }

            // Example: the avatar has a NoneTracker and SyverioMocap is asked for; the old
            // component is destroyed, Unloaded fires with None, then a SyverioMocapTracker is
            // added and Loaded fires with SyverioMocap. DestroyImmediate removes it at once rather
            // than at frame end, so the new tracker is added to an avatar that no longer holds the
            // old one.
            AbstractTracker tracker = avatarObject.GetComponent<AbstractTracker>();
            if (tracker != null && tracker.TrackerType != trackingSystem)
            {
                TrackingSystem previous = tracker.TrackerType;
                UnityEngine.Object.DestroyImmediate(tracker);
                tracker = null;
                OnTrackingSystemUnloaded?.Invoke(avatarObject, previous);
            }

            // Also reached when the avatar had no tracker at all.
            if (tracker == null)
            {
                System.Type trackerType = GetTrackerComponentType(trackingSystem);
                // The subclass check guards the cast below against a mapping that returns a type
                // which isn't a tracker.
                if (trackerType != null && trackerType.IsSubclassOf(typeof(AbstractTracker)))
                {
                    tracker = (AbstractTracker)avatarObject.AddComponent(trackerType);
                }
                else
                {
                    Debug.LogError($"{nameof(TrackingManager)}: missing tracker loading implementation for the '{trackingSystem}' tracker.");
                }
            }

            // Fires as well when a tracker of the same kind was already present, so a repeated
            // load still notifies listeners.
            if (tracker != null)
            {
                OnTrackingSystemLoaded?.Invoke(avatarObject, trackingSystem);
            }

            return tracker;
        }

        //==================================================
        public void UnloadTracker(GameObject avatarObject)
        {
            TakeManager takeManager = TakeManager.Instance;
            // Unlike LoadTracker, unloading is refused outright during recording or replay.
            if (takeManager.Recorder.Recording || takeManager.Replayer.Replaying)
            {
                return;
            }

            AbstractTracker tracker = avatarObject.GetComponent<AbstractTracker>();
            if (tracker)
            {
                TrackingSystem system = tracker.TrackerType;
                UnityEngine.Object.DestroyImmediate(tracker);
                OnTrackingSystemUnloaded?.Invoke(avatarObject, system);
            }
        }

        //==================================================
        private void CheckTracker(GameObject humanoid)
        {
            AbstractTracker tracker = humanoid.GetComponent<AbstractTracker>();
            // A trackerless tracker counts as none and is replaced by the default; a real tracker
            // is kept and only announced, so listeners hear of it as if it had just loaded.
            if (tracker == null || tracker.IsTrackerless)
            {
                TakeManager takeManager = TakeManager.Instance;
                if (!takeManager.Recorder.Recording && !takeManager.Replayer.Replaying)
                {
                    LoadTracker(humanoid, m_DefaultTrackingSystem);
                }
            }
            else
            {
                // Lets listeners learn the tracker type of a humanoid that arrived already
                // equipped.
                OnTrackingSystemLoaded?.Invoke(humanoid, tracker.TrackerType);
            }
        }

        //==================================================
        private void LoadMocapAnimation([NotNull] Take take)
        {
            GameObject avatar = AvatarObject;

            AbstractTracker tracker = Tracker;
            // Captured before any spawning or loading, so it names the system the focused avatar
            // used before the take; None when no avatar or tracker is focused.
            TrackingSystem previous = tracker == null ? TrackingSystem.None : tracker.TrackerType;

            if (avatar == null)
            {
                // Create new humanoid
                avatar = DeviceSpawner.Instance.InstantiateDevice(Device.Humanoid).gameObject;
            }

            // Calls LoadTracker directly, bypassing the recording and replay check in
            // LoadFocusedTracker; the cast yields null if the mocap mapping is missing or absent
            // from the available list.
            SyverioMocapTracker mocapTracker = LoadTracker(avatar, TrackingSystem.SyverioMocap) as SyverioMocapTracker;
            if (mocapTracker != null)
            {
                mocapTracker.OpenClip(take.Mocap);
                // Remembered on the mocap tracker; if the avatar already used mocap this stays
                // SyverioMocap and unloading reloads the same tracker instead of switching.
                mocapTracker.LastTrackingSystem = previous;
                mocapTracker.Load();
            }
            else
            {
                Debug.LogError($"{nameof(TrackingManager)}: couldn't load a Syverio Mocap Tracker.");
            }
        }

        //==================================================
        private void UnloadMocapAnimation()
        {
            // Nothing to restore when no avatar is focused.
            if (!AvatarObject)
            {
                return;
            }

            SyverioMocapTracker mocapTracker = Tracker as SyverioMocapTracker;
            // With the focused avatar on mocap, the clip is closed and the system stored when the
            // take loaded is restored. Example: a take loaded over a NoneTracker stored None, so
            // LoadFocusedTracker(None) swaps the mocap tracker out for a NoneTracker, unless a
            // recording or replay blocks it.
            if (!ReferenceEquals(mocapTracker, null))
            {
                // Remove mocap clip
                mocapTracker.CloseClip();
                if (mocapTracker.LastTrackingSystem == TrackingSystem.SyverioMocap)
                {
                    mocapTracker.Load();
                }
                else
                {
                    LoadFocusedTracker(mocapTracker.LastTrackingSystem);
                }
            }
            else
            {
                // Any other tracker, or none, falls back to the default system through the same
                // guarded path.
                LoadFocusedTracker(m_DefaultTrackingSystem);
            }
        }

        //==================================================
        public void OpenMocapFile()
        {
            AbstractTracker tracker = Tracker;
            // This form acts only when the focused avatar already runs the mocap tracker.
            if (tracker != null && tracker.TrackerType == TrackingSystem.SyverioMocap)
            {
                OpenMocapFile(ErgoController.Instance.FocusedAvatar);
            }
        }

        //==================================================
        public void OpenMocapFile(SyverioAvatar avatar)
        {
            if (avatar == null)
            {
                return;
            }

            // The cast yields null for any other tracker type, which skips the dialog entirely.
            SyverioMocapTracker mocapTracker = avatar.GetComponent<AbstractTracker>() as SyverioMocapTracker;
            if (!ReferenceEquals(mocapTracker, null))
            {
                AnimatorReplayable replayable = mocapTracker.MocapReplayer;
                StandaloneFileBrowser.ExtensionFilter filter =
                    new StandaloneFileBrowser.ExtensionFilter("Syverio mocap file", new string[] { "bin" });
                // The picker starts in the session's project path and lists only .bin files.
                string mocapFile = StandaloneFileBrowser.FileBrowser.OpenSingleFile(
                    "Open SYVERIO motion capture file", UserSession.Instance.ProjectPath,
                    new StandaloneFileBrowser.ExtensionFilter[] { filter });

                // An empty or null result from the picker, or a missing replayer, ends here with
                // nothing loaded.
                if (!string.IsNullOrEmpty(mocapFile) && replayable)
                {
                    MocapAnimation clip = null;
                    // The clip read in the first delegate reaches the last one through this
                    // captured local; the replayer receives the file path along with the clip.
                    PopupManager.OpenLoadingDialog(delegate
                    {
                        // Read mocap file
                        clip = MocapDeserializer.DeserializeMocapAnimation(mocapFile);
                    }, null, delegate
                    {
                        // Load mocap file
                        replayable.Path = mocapFile;
                        replayable.Load(clip);
                        PopupManager.OpenMessageBox(
                            "Motion capture successfully loaded.", delegate(MessageBox.MessageBoxArgs popup)
                            {
                                // Auto update is switched on only from the message box callback,
                                // so playback begins once the confirmation is handled.
                                replayable.AutoUpdate = true;
                            }, PopupType.Information, null, null);
                    });
                }
            }
        }

        //==================================================
        public static TrackingSystem GetTrackerType([CanBeNull] SyverioAvatar avatar)
        {
            // None comes back both for a missing avatar or tracker and for an avatar on a
            // NoneTracker, so callers can't tell these apart.
            return avatar != null && avatar.TryGetComponent(out AbstractTracker tracker)
                ? tracker.TrackerType
                : TrackingSystem.None;
        }

        //==================================================
        [CanBeNull]
        public virtual System.Type GetTrackerComponentType(TrackingSystem trackingSystem)
        {
            // Virtual so a subclass can map more systems; a system mapped to null makes
            // LoadTracker log an error and return null, and a newly mapped system must also be in
            // the available list to load.
            return trackingSystem switch
            {
                TrackingSystem.None => typeof(NoneTracker),
                TrackingSystem.SyverioMocap => typeof(SyverioMocapTracker),
                _ => null
            };
        }
    }
}
