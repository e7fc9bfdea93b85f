/*
 * Helpers shared with ScreenTests and tests of the take pipeline: project and take storage with
 * both backends, recording, replay, mocap files and calibration. Record and StepUntil run engine
 * frames with short real sleeps because the recorder's clock and loading use real time, and every
 * wait stops after 20 seconds. Replay starts a take through TakeManager and waits until it is
 * opened; CloseMessages dismisses message boxes and asserts that no popup stays open. Control and
 * Click find active scene controls by name, so each name must be unique among active objects of
 * that type.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CYTATOR.Syverio.Animation;
using CYTATOR.Syverio.Devices;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.Storage.FileStorage;
using CYTATOR.Syverio.Tracker;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Takes from the host's scene: projects, takes, recording and replay, trackers.
    /// </summary>
    public class TakeJobsTests : EngineScene
    {
        /// <summary>
        /// The humanoid placed in the scene.
        /// </summary>
        internal static HumanoidSpawnable SceneHumanoid() => (HumanoidSpawnable)DeviceSpawner.Instance.Spawned[0];

        /// <summary>
        /// The scene's active control of the type and name.
        /// </summary>
        internal static T Control<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);

        /// <summary>
        /// Clicks the scene's active button of the name.
        /// </summary>
        internal static void Click(string button) =>
            ExecuteEvents.Execute(Control<UnityEngine.UI.Button>(button).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        /// <summary>
        /// Spawns a humanoid as the device menu does and runs its first frame.
        /// </summary>
        internal static HumanoidSpawnable SpawnHumanoid()
        {
            // The spawner's result is cast to a humanoid; one frame runs so its first frame has
            // happened when it is returned.
            var humanoid = (HumanoidSpawnable)DeviceSpawner.Instance.InstantiateDevice(Device.Humanoid);
            EngineHost.Step();
            return humanoid;
        }

        /// <summary>
        /// Records <paramref name="frames"/> frames of the scene's humanoids (the recorder samples
        /// at 30 fps of real time); <paramref name="pose"/> poses them before each frame. Returns
        /// the take of the first avatar.
        /// </summary>
        internal static ITake Record(int frames, Action<int> pose = null)
        {
            // The ??= keeps the first take reported, which belongs to the first avatar when
            // several are recorded.
            ITake take = null;
            void Recorded(ITake t) => take ??= t;
            var takes = TakeManager.Instance;
            // The handler is added before recording starts and removed afterwards, so later
            // recordings do not write into this local.
            takes.OnTakeRecorded += Recorded;
            takes.StartRecording();
            StepUntil(() =>
            {
                // The pose callback receives the number of frames recorded so far, before the stop
                // condition is checked.
                pose?.Invoke(takes.Recorder.FramesNumber);
                return takes.Recorder.FramesNumber >= frames;
            });
            takes.StopRecording();
            takes.OnTakeRecorded -= Recorded;
            // The tracking system is written on the mocap row at the end of the frame.
            EngineHost.Step();
            return take;
        }

        /// <summary>
        /// Runs frames until <paramref name="done"/>, as the recorder's clock and the loading
        /// dialog's thread take real time.
        /// </summary>
        internal static void StepUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // Waiting ends with a test failure after 20 s.
                Assert.True(watch.ElapsedMilliseconds < 20000, "timed out");
                // The sleep lets real time pass between frames for anything clocked on it.
                Thread.Sleep(5);
                EngineHost.Step();
            }
        }

        /// <summary>
        /// Replays a take as the take list does and waits until it is loaded.
        /// </summary>
        internal static void Replay(ITake take)
        {
            TakeManager.Instance.StartReplay(take.ID);
            StepUntil(() => TakeManager.Instance.TakeOpened);
        }

        /// <summary>
        /// Dismisses the open message boxes (the licence notice of each new avatar) with a click
        /// on their background.
        /// </summary>
        internal static void CloseMessages()
        {
            // Each box's background button sits two levels above it; clicking it closes the box.
            foreach (var box in UnityEngine.Object.FindObjectsOfType<MessageBox>())
                box.transform.parent.parent.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineHost.Step();
            Assert.False(PopupManager.IsPopupOpened);
        }

        private static Transform Bone(Component avatar, HumanBodyBones bone) => avatar.GetComponent<Animator>().GetBoneTransform(bone);

        /// <summary>
        /// Puts the file backend in the scene in place of the take storage; a new one reads the
        /// projects and takes back from disk.
        /// </summary>
        private static AbstractTakeStorage UseFileStorage()
        {
            // DestroyImmediate removes the old storage at once rather than at the end of the
            // frame, so only the new file backend remains on its holder.
            var holder = AbstractTakeStorage.Instance.gameObject;
            UnityEngine.Object.DestroyImmediate(AbstractTakeStorage.Instance);
            return holder.AddComponent<FileTakeStorage>();
        }

        /// <summary>
        /// Runs once with the scene's own storage and once with the file backend.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ProjectsAndTakesAreStoredEditedAndDeleted(bool files)
        {
            LoadScene();
            var storage = files ? UseFileStorage() : AbstractTakeStorage.Instance;
            // The listener stores the new current project and its takes as they are at the moment
            // of the change.
            var changed = -1;
            ITake[] listed = null;
            storage.OnCurrentProjectChanged += id => (changed, listed) = (id, storage.CurrentProjectTakes().ToArray());
            // A new file project lives in the session's project folder, which the current one sets.
            var project = storage.InsertProject("Line 1", "");
            // The new project is made current so a take can be inserted into it.
            storage.SetCurrentProject(project.ID);
            Assert.Equal(project.ID, changed);
            var other = storage.InsertProject("Line 2", "");
            storage.SetCurrentProject(project.ID);
            project.Name = "Line A";
            var take = storage.InsertTakeCurrentProject("Take", DateTime.Now, "");
            take.Name = "Assembly";
            take.Comment = "Left side";
            // Frame count 3, weight 10 and the file name are read back after the reload.
            storage.InsertMocap(take.ID, "None", 3, 10, "Mocap.bin");
            storage.InsertConfiguration(take.ID);
            storage.InsertChecklists(take.ID);
            storage.InsertVideo(take.ID, 5, 20);
            // The change's listeners read the new project's takes.
            storage.SetCurrentProject(other.ID);
            Assert.Empty(listed);
            storage.SetCurrentProject(project.ID);
            Assert.Equal(take.ID, listed.Single().ID);

            // The file backend is recreated from disk; the other case resets the host and reloads
            // the scene, so the data must persist across both.
            if (files)
                storage = UseFileStorage();
            else
            {
                EngineHost.Reset();
                EngineHost.SetPaths(AppContext.BaseDirectory, UserFolder);
                LoadScene();
                storage = AbstractTakeStorage.Instance;
            }
            Assert.Equal(project.ID, storage.GetCurrentProjectId());
            Assert.Equal("Line A", storage.GetProjects().Single(p => p.ID == project.ID).Name);
            take = storage.CurrentProjectTakes().Single();
            Assert.Equal(("Assembly", "Left side"), (take.Name, take.Comment));
            Assert.True(storage.FolderExist(take.Folder));
            var mocap = storage.GetMocap(take.ID);
            Assert.Equal((3, 10L, "Mocap.bin"), (mocap.FrameCount, mocap.Weight, mocap.Filename));
            Assert.Equal(AbstractTakeStorage.DEFAULT_CONFIGURATION_FILENAME, storage.GetConfigurationFilename(take.ID));
            Assert.Equal(AbstractTakeStorage.DEFAULT_CHECKLISTS_FILENAME, storage.GetChecklistsFilename(take.ID));
            Assert.Equal(AbstractTakeStorage.DEFAULT_VIDEO_FILENAME, storage.GetVideo(take.ID).Filename);

            // Moving the take to the other project changes its project id.
            Assert.True(take.UpdateProject(other));
            Assert.Equal(other.ID, storage.GetProjectID(take.ID));
            // A file take stays in its project's folder, which lists it again.
            if (!files)
                Assert.Empty(storage.ProjectTakes(project.ID));
            // Deleting the take removes its row, its mocap and its folder; the project is then
            // deleted too.
            take.Delete();
            Assert.Null(storage.GetTake(take.ID));
            Assert.Null(storage.GetMocap(take.ID));
            Assert.False(Directory.Exists(take.GetFolderPath()));
            storage.GetProject(project.ID).Delete();
            Assert.DoesNotContain(storage.GetProjects(), p => p.ID == project.ID);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void RecordingMakesATakePerAvatarWithItsMocapFile()
        {
            // Two humanoids are present while recording: the scene's own and a spawned one.
            LoadScene();
            SpawnHumanoid();
            var recorded = new System.Collections.Generic.List<ITake>();
            TakeManager.Instance.OnTakeRecorded += recorded.Add;
            Record(6);

            // One take per avatar, each named with its avatar number.
            Assert.Equal(new[] { "Take - Avatar 01", "Take - Avatar 02" }, recorded.Select(t => t.Name));
            Assert.All(recorded, take =>
            {
                var mocap = AbstractTakeStorage.Instance.GetMocap(take.ID);
                Assert.Equal(take.GenerateTakeFileName("MotionCapture"), mocap.Filename);
                Assert.StartsWith("MotionCapture-", mocap.Filename);
                Assert.Equal(6, mocap.FrameCount);
                // The stored weight equals the mocap file's length in bytes.
                Assert.Equal(new FileInfo(take.TakeFile(mocap.Filename)).Length, mocap.Weight);
                Assert.Equal(nameof(TrackingSystem.SyverioMocap), mocap.Tracking);
            });
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void EachRecordingHoldsOnlyItsOwnFrames()
        {
            // Four frames are recorded and then two; the second file must hold only its two.
            LoadScene();
            Record(4);
            var second = Record(2);

            var path = second.TakeFile(AbstractTakeStorage.Instance.GetMocap(second.ID).Filename);
            using var file = File.OpenRead(path);
            var read = ProtoBuf.Serializer.Deserialize<MocapAnimationSerializable>(file);
            Assert.Equal(2, read.frames);
            // Each bone appears once, and each has exactly two keyframes.
            Assert.Equal(read.containers.Count, read.containers.Select(c => c.bone).Distinct().Count());
            Assert.All(read.containers, c => Assert.Equal(2, c.keyframes.Length));
        }

        [Fact]
        public void ReplayDrivesTheAvatarToTheRecordedPose()
        {
            LoadScene();
            var humanoid = SceneHumanoid();
            // The scene humanoid starts from the T pose before recording.
            humanoid.GetComponent<HumanoidManipulator>().ApplyPoseImmediately(CalibrationPosture.TPose);
            // A method is loaded, and the take is shorter than the dashboard's first window.
            ErgoController.Instance.LoadAssessment(RapidAssessment.Rula);
            var arm = Bone(humanoid, HumanBodyBones.LeftLowerArm);
            // The forearm turns to 10° for frames 0 to 4 and 80° from frame 5.
            var take = Record(10, frame => arm.localRotation = Quaternion.Euler(0f, frame < 5 ? 10f : 80f, 0f));
            Assert.Equal("Take", take.Name);

            CYTATOR.Syverio.Core.Take loaded = null;
            var takes = TakeManager.Instance;
            takes.OnTakeLoaded += t => loaded = t;
            Replay(take);
            var avatar = ErgoController.Instance.FocusedAvatar;
            Assert.Same(humanoid.gameObject, avatar.gameObject);
            Assert.Equal(take.ID, loaded.StorageTake.ID);
            Assert.IsType<Rula>(avatar.Assessment);
            Assert.Equal(TrackingSystem.SyverioMocap, TrackingManager.GetTrackerType(avatar));
            arm = Bone(avatar, HumanBodyBones.LeftLowerArm);
            var duration = takes.Replayer.Duration;
            // Seeking to 10 % of the take shows 10°, and to its end shows 80°.
            takes.Replayer.SeekTime(duration * 0.1f);
            Assert.Equal(10f, arm.localEulerAngles.y, 1);
            takes.Replayer.SeekTime(duration);
            Assert.Equal(80f, arm.localEulerAngles.y, 1);

            takes.Replayer.SeekTime(0f);
            takes.Replayer.Speed = 2f;
            takes.Replayer.Resume();
            // Three frames of 0.02 s at speed 2 advance the timer by 3 × 0.02 × 2 = 0.12 s.
            EngineHost.Run(3, 0.02f);
            Assert.Equal(0.12f, takes.Replayer.Timer, 3);
            CloseMessages();
            // A press of Space during one frame pauses playback, and further frames leave the
            // timer unchanged.
            EngineHost.PressKey(KeyCode.Space);
            EngineHost.Step(0.02f);
            EngineHost.ReleaseKey(KeyCode.Space);
            Assert.False(takes.Replayer.Playing);
            var paused = takes.Replayer.Timer;
            EngineHost.Run(3, 0.02f);
            Assert.Equal(paused, takes.Replayer.Timer);

            // The replayer's stop button rewinds the take before it is closed.
            ScreenTests.Field<UnityEngine.UI.Button>(UnityEngine.Object.FindObjectOfType<CYTATOR.Syverio.UI.ReplayerGUI>(), "m_StopButton").onClick.Invoke();
            var unloaded = false;
            takes.OnTakeUnloaded += () => unloaded = true;
            // Closing the take raises the unload event, and the avatar keeps its tracker type.
            takes.StopReplay();
            Assert.True(unloaded);
            Assert.False(takes.TakeOpened);
            Assert.Equal(TrackingSystem.SyverioMocap, TrackingManager.GetTrackerType(avatar));
            // Opened again, the take starts on its own first frame.
            Replay(take);
            Assert.Equal(10f, arm.localEulerAngles.y, 1);

            // With no avatar focused, the replay spawns one.
            DeviceSpawner.Instance.KillHumanoid(humanoid);
            EngineHost.Step();
            Assert.Null(ErgoController.Instance.FocusedAvatar);
            Replay(take);
            Assert.NotNull(ErgoController.Instance.FocusedAvatar);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void ReplayOfATakeWithoutMocapEndsInAnErrorMessage()
        {
            LoadScene();
            // A take inserted with no mocap cannot be opened and ends in a message box.
            var take = AbstractTakeStorage.Instance.InsertTakeCurrentProject("Empty", DateTime.Now, "");
            TakeManager.Instance.StartReplay(take.ID);
            EngineHost.Step();

            Assert.False(TakeManager.Instance.TakeOpened);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<MessageBox>(), box => box.Text.text.Contains("no mocap file"));
        }

        [Fact]
        public void MocapFileOpenedFromTheButtonIsPlayedByTheSceneHumanoidAndRecorded()
        {
            LoadScene();
            // The scene humanoid starts with the default tracker type.
            CloseMessages();
            var humanoid = SceneHumanoid();
            Assert.Equal(TrackingSystem.SyverioMocap, TrackingManager.GetTrackerType(humanoid.GetComponent<SyverioAvatar>()));
            humanoid.GetComponent<HumanoidManipulator>().ApplyPoseImmediately(CalibrationPosture.TPose);
            var arm = Bone(humanoid, HumanBodyBones.LeftLowerArm);
            // Each recorded frame holds the forearm at 40°, then the bone is reset to identity so
            // the file must restore it.
            var take = Record(4, _ => arm.localRotation = Quaternion.Euler(0f, 40f, 0f));
            arm.localRotation = Quaternion.identity;

            var file = take.TakeFile(AbstractTakeStorage.Instance.GetMocap(take.ID).Filename);
            // The file path and a newline are placed on standard input before the button that asks
            // for a file.
            Console.SetIn(new StringReader(file + "\n"));
            Click("OpenMocapFile");
            StepUntil(() => UnityEngine.Object.FindObjectsOfType<MessageBox>().Any());
            Assert.Contains("successfully", UnityEngine.Object.FindObjectOfType<MessageBox>().Text.text);
            CloseMessages();
            EngineHost.Step();
            Assert.Equal(40f, arm.localEulerAngles.y, 1);
            // The last frame reads the full duration, the time that sets it.
            var replayer = humanoid.GetComponent<AnimatorReplayable>();
            replayer.SetTime(replayer.Duration);
            Assert.Equal(replayer.Duration, replayer.GetTime(), 5);
            // Opened again after some play, the clip replays from its start.
            replayer.Pause();
            var played = replayer.timer;
            Console.SetIn(new StringReader(file + "\n"));
            Click("OpenMocapFile");
            StepUntil(() => UnityEngine.Object.FindObjectsOfType<MessageBox>().Any());
            CloseMessages();
            Assert.True(replayer.timer < played);

            // Recording while the file plays stores the default tracking system on the mocap.
            var replayed = Record(2);
            Assert.Equal(nameof(TrackingSystem.SyverioMocap), AbstractTakeStorage.Instance.GetMocap(replayed.ID).Tracking);
            // Every new humanoid gets the default tracker too.
            Assert.Equal(TrackingSystem.SyverioMocap, TrackingManager.GetTrackerType(SpawnHumanoid().GetComponent<SyverioAvatar>()));
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        [Fact]
        public void CalibrationControlsPoseTheAvatarAndItsFileRestoresTheBones()
        {
            LoadScene();
            var humanoid = SceneHumanoid();
            var manipulator = humanoid.GetComponent<HumanoidManipulator>();
            var upperArm = Bone(humanoid, HumanBodyBones.LeftUpperArm);
            CloseMessages();
            // No motion capture drives the avatar while it is calibrated.
            TrackingManager.Instance.UnloadFocusedTracker();
            Click("StartPose");
            // A hundred 0.1 s frames let the start pose finish; the upper arm ends at 90° around
            // z.
            EngineHost.Run(100, 0.1f);
            Assert.Equal(90f, upperArm.localEulerAngles.z, 0);
            manipulator.ApplyPoseImmediately(CalibrationPosture.TPose);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, upperArm.localRotation), 1);

            // The placeholder rig's avatar is named Placeholder.
            var folder = Path.Combine(Application.streamingAssetsPath, "human_calibration_files", "Placeholder");
            try
            {
                // The height slider and sex dropdown choose the generated file, which is named
                // from sex and height.
                Control<UnityEngine.UI.Slider>("Height").value = 38;
                Control<UnityEngine.UI.Dropdown>("Sex").value = (int)Sexe.Female;
                Click("GenerateHumanSizeData");
                Assert.True(File.Exists(Path.Combine(folder, "Female_1.90m.txt")));
                var hand = Bone(humanoid, HumanBodyBones.LeftHand);
                var calibrated = hand.localPosition;
                // The hand is moved away, and loading the file must bring it back within 1e-3.
                hand.localPosition = Vector3.zero;
                Click("LoadCalibrationFile");
                EngineHost.Run(60, 0.25f);
                Assert.True(Vector3.Distance(calibrated, hand.localPosition) < 1e-3f);
            }
            finally
            {
                // The empty parent folder is also removed, so a run leaves no calibration folder
                // behind.
                Directory.Delete(folder, true);
                if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(folder)).Any())
                    Directory.Delete(Path.GetDirectoryName(folder));
            }
        }
    }
}
