/*
 * Coordinates recording and replaying takes from the object that also holds the RecordHandler and
 * ReplayHandler. Starting and stopping a recording are refused while a replay is loaded. Stopping
 * creates one stored take per avatar and has that avatar's HumanoidRecordable write its mocap into
 * it. StartReplay resolves a take's mocap file, deserializes it behind a loading dialog, loads its
 * duration into the replayer and publishes the opened Take. Unloading stops the replayer, raises
 * OnTakeUnloaded and clears OpenedTake. Replay also stops when the avatar list empties, after
 * saving, or when the current project changes.
 */
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI.Popups;
using System;
using System.IO;
using I18n = CYTATOR.Syverio.I18n;
using UnityEngine;

namespace CYTATOR.Syverio.Record
{
	[RequireComponent(typeof(RecordHandler)), RequireComponent(typeof(ReplayHandler))]
	public class TakeManager : MonoBehaviourSingleton<TakeManager>
	{
	    public const string MOTION_CAPTURE_FILE = "MotionCapture";
	    public const string CONFIGURATION_FILE = "Configuration";
	    public const string CHECKLISTS_FILE = "Checklists";

	    /// <summary>
	    /// Fetched lazily on first use; RequireComponent keeps the handler on the same object, and
	    /// Recorder works the same way.
	    /// </summary>
	    public ReplayHandler Replayer
	    {
	        get
	        {
	            if (!m_Replayer)
	                return m_Replayer = GetComponent<ReplayHandler>();
	            return m_Replayer;
	        }
	    }

	    public RecordHandler Recorder
	    {
	        get
	        {
	            if (!m_Recorder)
	                return m_Recorder = GetComponent<RecordHandler>();
	            return m_Recorder;
	        }
	    }

	    public string TakeName { get; set; }
	    public string TakeComment { get; set; }

	    public Take OpenedTake { get; private set; }
	    public bool TakeOpened => OpenedTake != null;
	    /// <summary>
	    /// False when no take is open, so callers need not check TakeOpened first.
	    /// </summary>
	    public bool IsDirty => OpenedTake != null && OpenedTake.RangeConfiguration.IsDirty;

	    private ReplayHandler m_Replayer;
	    private RecordHandler m_Recorder;

	    StandaloneInputModuleCustom m_InputModule;

	    private KeyCode m_TogglePlayKey = KeyCode.Space;

	    private event Action<Take> OnTakeLoadedEvent;
	    /// <summary>
	    /// A handler added while a take is open is called at once with it, so a subscriber created
	    /// after loading still sets up for the current take.
	    /// </summary>
	    public event Action<Take> OnTakeLoaded
	    {
		    add
		    {
			    OnTakeLoadedEvent += value;
			    if (TakeOpened && value != null)
				    value(OpenedTake);
		    }

		    remove
		    {
			    OnTakeLoadedEvent -= value;
		    }
	    }

	    public event Action OnTakeUnloaded;
	    public event Action OnTakeRecord;
	    public event Action<ITake> OnTakeRecorded;

	    private void OnEnable()
	    {
		    // Each subscription is made only if its singleton exists; OnDisable mirrors both
		    // checks.
		    if (MonoBehaviourSingleton<ErgoController>.Exists)
		        MonoBehaviourSingleton<ErgoController>.Instance.OnAvatarsEmpty += SaveAndStopReplay;
		    if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
			    MonoBehaviourSingleton<AbstractTakeStorage>.Instance.OnCurrentProjectChanged += StopReplay;
	    }

	    void Start()
	    {
	        TakeName = I18n.Tr("Take");
	        TakeComment = I18n.Tr("Description");
	        m_TogglePlayKey = MonoBehaviourSingleton<InputManager>.Instance.play_pause_replay;
	        m_InputModule = StandaloneInputModuleCustom.Instance;
	    }

	    private void Update()
	    {
	        // The key is ignored while the input module reports shortcuts as unavailable.
	        if (Input.GetKeyDown(m_TogglePlayKey) && m_InputModule.AreShortcutsAvailable)
	        {
	            Replayer.TogglePlay();
	        }
	    }

	    private void OnDisable()
	    {
		    if (MonoBehaviourSingleton<ErgoController>.Exists)
		        MonoBehaviourSingleton<ErgoController>.Instance.OnAvatarsEmpty -= SaveAndStopReplay;
		    if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
			    MonoBehaviourSingleton<AbstractTakeStorage>.Instance.OnCurrentProjectChanged -= StopReplay;
	    }

	    public void StartRecording()
	    {
		    // A second start, or a start during a loaded replay, is ignored.
		    if (Recorder.Recording || Replayer.Replaying)
			    return;
			
		    Recorder.StartRecording();
		    OnTakeRecord?.Invoke();
	    }

	    public void StopRecording()
	    {
		    if (!Recorder.Recording || Replayer.Replaying)
			    return;

		    var avatars = MonoBehaviourSingleton<ErgoController>.Instance.Avatars;
		    int avatarsCount = avatars.Count;
		    // The recorder is stopped before any take is stored, which freezes the timer that
		    // StartTime and each StopRecord read.
		    Recorder.StopRecording();

		    // One avatar keeps the plain name. With more, each gets its own take named with a
		    // two-digit index, for example "Take - Avatar 01" and "Take - Avatar 02", and all
		    // share the same start time.
		    if (avatarsCount == 1)
		    {
			    var take = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.InsertTakeCurrentProject(TakeName, Recorder.StartTime, TakeComment);
			    avatars[0].GetComponent<HumanoidRecordable>().StopRecord(take);
				OnTakeRecorded?.Invoke(take);
			    return;
		    }

		    for (int i = 0; i < avatarsCount; i++)
		    {
			    var take = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.InsertTakeCurrentProject($"{TakeName} - Avatar {i + 1:D2}", Recorder.StartTime, TakeComment);
			    avatars[i].GetComponent<HumanoidRecordable>().StopRecord(take);
				OnTakeRecorded?.Invoke(take);
			}
	    }
	    
	    /// <summary>
	    /// Returns the full mocap path, or logs the first failing check and returns null: no take,
	    /// missing folder, no mocap entry in storage, or a missing file.
	    /// </summary>
	    public string GetMocapFilePath(ITake take)
	    {
		    if (take == null)
		    {
			    Debug.LogError($"{nameof(TakeManager)}: Take doesn't exist.");
			    return null;
		    }

		    if (!Directory.Exists(take.GetFolderPath()))
		    {
			    Debug.LogError($"{nameof(TakeManager)}: Take folder doesn't exist ({take.GetFolderPath()}).");
			    return null;
		    }

		    string filename = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetMocap(take.ID)?.Filename;
		    if (filename == null)
		    {
			    Debug.LogError($"{nameof(TakeManager)}: No mocap entry in storage system.");
			    return null;
		    }

		    string mocapPath = take.TakeFile(filename);
		    if (!File.Exists(mocapPath))
		    {
			    Debug.LogError($"{nameof(TakeManager)}: '{filename}' file is missing.");
			    return null;
		    }

		    return mocapPath;
	    }

	    public void StartReplay(int takeId)
	    {
		    if(Recorder.Recording)
			    return;

		    // With no focused avatar, a humanoid is spawned and the same call is retried at end of
		    // frame, where this check runs again.
		    if (MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar == null)
		    {
			    MonoBehaviourSingleton<DeviceSpawner>.Instance.InstantiateDevice(Device.Humanoid);
			    MonoBehaviourExtension.StartEndOfFrameCoroutine(this, () => StartReplay(takeId));
			    return;
		    }

		    // Any open take is unloaded first, so its listeners get OnTakeUnloaded before the new
		    // take loads.
		    StopReplay();
		    MocapAnimation mocap = null;

		    ITake take = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetTake(takeId);
		    string mocapFilePath = GetMocapFilePath(take);
		    if (mocapFilePath == null)
		    {
			    AbortReplay("There is no mocap file attached to this take.");
			    return;
		    }

		    // The first action deserializes the file. The last one decides from the result whether
		    // to open the take or abort.
		    PopupManager.OpenLoadingDialog(() =>
		    {
			    mocap = MocapDeserializer.DeserializeMocapAnimation(mocapFilePath);
		    }, null, () =>
		    {
			    if (mocap != null)
			    {
				    // The duration is set before OnTakeLoaded, so listeners see Replaying and the
				    // right Duration. The seek then clamps to zero and raises time events.
				    Replayer.LoadMocap(mocap.Duration);
				    OpenedTake = new Take(take, mocap);
				    OnTakeLoadedEvent?.Invoke(OpenedTake);
				    Replayer.SeekTime(0f);
				    Replayer.Speed = 1f;
			    }
			    else
			    {
				    Replayer.Stop();
				    AbortReplay("TakeManager: Couldn't load animation clip.");
			    }
		    });
	    }

	    public void StopReplay()
	    {
		    if (Replayer.Replaying)
			    UnloadTake();
	    }

	    /// <summary>
	    /// The take is unloaded after the message, so state is reset even when no replay started.
	    /// </summary>
	    private void AbortReplay(string reason)
	    {
		    PopupManager.OpenMessageBox($"Unable to load the take." + Environment.NewLine + reason, null, PopupType.Error, null, null);
		    UnloadTake();
	    }

	    /// <summary>
	    /// OpenedTake is cleared after OnTakeUnloaded, so handlers can still read the closing take.
	    /// </summary>
	    private void UnloadTake()
	    {
		    Replayer.Stop();
		    OnTakeUnloaded?.Invoke();
		    OpenedTake = null;
	    }

	    public void SaveTakeData()
	    {
		    if(TakeOpened)
			    OpenedTake.Save();
	    }

	    /// <summary>
	    /// Saving must come first because stopping clears OpenedTake.
	    /// </summary>
	    private void SaveAndStopReplay()
	    {
		    SaveTakeData();
		    StopReplay();
	    }

	    /// <summary>
	    /// Matches the project-changed event's signature; the project id is ignored.
	    /// </summary>
	    private void StopReplay(int projectId)
	    {
		    StopReplay();
	    }
    }
}
