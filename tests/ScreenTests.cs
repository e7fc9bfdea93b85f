/*
 * Drives the application's panels through their own buttons, toggles, inputs and pointer handlers
 * inside the loaded scene, then checks both the storage and the widgets. Field reads a serialized
 * field by reflection, and Panel finds a component under one of the panels of GuiPanelsManager.
 * Open loads the scene and dismisses the start-up message boxes, and Answer clicks the popup on
 * top and runs one frame. Recording, replay, waiting and message dismissal come from
 * TakeJobsTests, so those helpers must keep their frame-stepping behaviour. Each test ends by
 * asserting that the engine host logged no exception while it ran.
 */
using System;
using System.Linq;
using System.Reflection;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The panels that the scene's spawners open, clicked through as a user does.
    /// </summary>
    public class ScreenTests : EngineScene
    {
        /// <summary>
        /// A serialized field of a screen, as the scene wired it.
        /// </summary>
        internal static T Field<T>(object target, string name)
        {
            // Walks from the runtime type up through each base type, because GetField on a derived
            // type does not return private fields that a base class declares. DeclaredOnly makes
            // each level report only its own fields, so the most derived declaration of a name is
            // the one found.
            for (var type = target.GetType(); type != null; type = type.BaseType)
                if (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) is { } field)
                    return (T)field.GetValue(target);
            // The search reached the root type without a match, so a renamed or removed field
            // fails the test here instead of yielding a default value.
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// The true argument also searches inactive children, so a component under a hidden panel
        /// is still found; when none exists the result is null.
        /// </summary>
        private static T Panel<T>(GuiPanelType type) => GuiPanelsManager.GetPanel(type).GetComponentInChildren<T>(true);

        /// <summary>
        /// Loads the scene and runs the frame where the spawned panels start.
        /// </summary>
        private static void Open()
        {
            // A fresh scene load, so no state from an earlier test carries over.
            LoadScene();
            // Dismisses the message boxes that the spawned avatars open, runs a frame, and asserts
            // that no popup is left open.
            TakeJobsTests.CloseMessages();
        }

        /// <summary>
        /// Answers the popup on top with its validation button, after typing the input if given.
        /// </summary>
        private static void Answer(string input = null, bool validate = true)
        {
            // Popups are children of the PopupManager transform, and the last one (index
            // OpenedPopupCount - 1) is taken as the top one. With three popups open, child 2 is
            // answered.
            var popup = PopupManager.Instance.transform.GetChild(PopupManager.OpenedPopupCount - 1).GetComponentInChildren<InteractablePopupWindow>();
            // The cast holds only when the top popup is an InputDialog; for any other popup,
            // supplying input would throw.
            if (input != null)
                ((InputDialog)popup).Input.text = input;
            (validate ? popup.ValidationButton : popup.CancelButton).onClick.Invoke();
            // One frame runs so that the handlers of the clicked button finish before the caller
            // asserts.
            EngineHost.Step();
        }

        /// <summary>
        /// Projects panel: create, rename, select and delete, each done through its button and its
        /// answer popup.
        /// </summary>
        [Fact]
        public void ProjectsPanelListsCreatesRenamesSelectsAndDeletesProjects()
        {
            Open();
            var storage = AbstractTakeStorage.Instance;
            var panel = Panel<ProjectManagerGUI>(GuiPanelType.Projects);
            // Before any change, the panel shows one item for each project in storage.
            Assert.Equal(storage.GetProjects().Count(), panel.ProjectItemCount);

            // Create opens a name prompt; the answered project becomes both current and selected.
            Field<Button>(panel, "m_CreateButton").onClick.Invoke();
            Answer("Site A");
            var siteA = storage.GetProjects().Single(p => p.Name == "Site A");
            Assert.Equal(siteA.ID, storage.GetCurrentProjectId());
            Assert.Equal(siteA.ID, panel.SelectedProjectItem.Project.ID);

            // Rename acts on the selected project, which is still Site A.
            Field<Button>(panel, "m_RenameButton").onClick.Invoke();
            Answer("Site B");
            Assert.Equal("Site B", storage.GetProject(siteA.ID).Name);

            // Switching the toggle of another project's item is enough to make that project
            // current.
            var other = panel.ProjectItems.First(item => item.Project.ID != siteA.ID);
            other.Toggle.isOn = true;
            Assert.Equal(other.Project.ID, storage.GetCurrentProjectId());

            // Site A is selected again so that the delete button targets it; a take is added first
            // so that deletion must also remove the project's takes.
            panel.ProjectItems.Single(item => item.Project.ID == siteA.ID).Toggle.isOn = true;
            storage.InsertTake("Take", DateTime.Now, "", siteA.ID);
            Field<Button>(panel, "m_DeleteButton").onClick.Invoke();
            Answer();
            // Several frames are run after the confirmation so the deletion and the rebuilt item
            // list have both settled.
            EngineHost.Run(4);
            Assert.False(storage.ProjectExist(siteA.ID));
            Assert.Empty(storage.ProjectTakes(siteA.ID));
            Assert.Equal(storage.GetProjects().Count(), panel.ProjectItemCount);
            Assert.False(PopupManager.IsPopupOpened);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// The rows of the takes panel, top first.
        /// </summary>
        private static TakeItem[] TakeRows() => Panel<TakeManagerGUI>(GuiPanelType.Takes).GetComponentsInChildren<TakeItem>();

        /// <summary>
        /// Single throws if the take has no row or appears in two rows.
        /// </summary>
        private static TakeItem Row(ITake take) => TakeRows().Single(row => row.Take.ID == take.ID);

        /// <summary>
        /// Records two takes of a new humanoid in the current project.
        /// </summary>
        private static (ITake, ITake) RecordTwoTakes()
        {
            // Message boxes left open are closed first, so the recordings start with no popup in
            // front.
            TakeJobsTests.CloseMessages();
            // Three frames each; Record returns the take of the first avatar only.
            var first = TakeJobsTests.Record(3);
            var second = TakeJobsTests.Record(3);
            // One more frame lets the takes panel list the new rows.
            EngineHost.Step();
            return (first, second);
        }

        /// <summary>
        /// Takes panel: ordering, rename, description, drag to another project, and delete.
        /// </summary>
        [Fact]
        public void TakesPanelListsNewestFirstAndRenamesDescribesMovesAndDeletesTakes()
        {
            Open();
            var storage = AbstractTakeStorage.Instance;
            // InsertProject is followed by resetting the original project as current, so the
            // recordings go into it.
            var project = storage.GetCurrentProjectId();
            var other = storage.InsertProject("Other", "");
            storage.SetCurrentProject(project);
            var (first, second) = RecordTwoTakes();
            // Switching away and back makes the panel rebuild its rows from storage; the newest
            // take, second, must come first.
            storage.SetCurrentProject(other.ID);
            storage.SetCurrentProject(project);
            EngineHost.Step();
            Assert.Equal(new[] { second.ID, first.ID }, TakeRows().Select(row => row.Take.ID));

            // Setting the text does not raise onEndEdit by itself, so the end of the edit is
            // raised by hand, which commits the name.
            var name = Field<InputField>(Row(first), "m_NameInputField");
            name.text = "Renamed";
            name.onEndEdit.Invoke(name.text);
            Assert.Equal("Renamed", storage.GetTake(first.ID).Name);

            // The overview's title shows the take's name, and its edit button opens a description
            // prompt.
            Row(second).OpenOverviewButton.onClick.Invoke();
            var overview = UnityEngine.Object.FindObjectOfType<TakeOverviewGUI>();
            Assert.Equal(second.Name, overview.TakeNameTitle.text);
            overview.EditDescriptionButton.onClick.Invoke();
            Answer("Described");
            Assert.Equal("Described", storage.GetTake(second.ID).Comment);
            // Cancels the popup that remains on top after the description prompt closes;
            // afterwards no popup may remain.
            Answer(validate: false);
            Assert.False(PopupManager.IsPopupOpened);

            // A drag is simulated on the row: the project item placed in the pointer's hovered
            // list is the drop target.
            var drag = Row(second).GetComponent<DraggableTakeItem>();
            var pointer = new PointerEventData(EventSystem.current);
            pointer.hovered.Add(Panel<ProjectManagerGUI>(GuiPanelType.Projects).ProjectItems.Single(item => item.Project.ID == other.ID).gameObject);
            // Begin, drag and end are called in that order, as the event system would call them.
            drag.OnBeginDrag(pointer);
            drag.OnDrag(pointer);
            drag.OnEndDrag(pointer);
            EngineHost.Step();
            // The take now belongs to the other project and drops out of the current project's
            // rows, leaving only the first take.
            Assert.Equal(other.ID, storage.GetProjectID(second.ID));
            Assert.Equal(new[] { first.ID }, TakeRows().Select(row => row.Take.ID));

            // Deletion asks for confirmation; after it and a frame, both the take and its row are
            // gone.
            Field<Button>(Row(first), "m_DeleteButton").onClick.Invoke();
            Answer();
            EngineHost.Step();
            Assert.Null(storage.GetTake(first.ID));
            Assert.Empty(TakeRows());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Loading a take while the opened one has unsaved labels asks whether to save; each of the
        /// three answers is checked.
        /// </summary>
        [Fact]
        public void LoadingATakeOverADirtyOneAsksToSaveIt()
        {
            Open();
            var (first, second) = RecordTwoTakes();
            var takes = TakeManager.Instance;
            // Clicks a row's load button, optionally answers the save prompt with the button that
            // answer picks, then steps frames until that take is the opened one and closes the
            // messages that loading shows.
            void Load(ITake take, Func<ComplexMessageBox, Button> answer = null)
            {
                Field<Button>(Row(take), "m_LoadButton").onClick.Invoke();
                if (answer != null)
                    answer(UnityEngine.Object.FindObjectOfType<ComplexMessageBox>()).onClick.Invoke();
                TakeJobsTests.StepUntil(() => takes.TakeOpened && takes.OpenedTake.StorageTake.ID == take.ID);
                TakeJobsTests.CloseMessages();
            }
            // Adding a NIOSH label to the opened take's configuration makes the take dirty.
            void Label() => takes.OpenedTake.RangeConfiguration.Labels.Add(new LabelLine(Assessment.Niosh, "Lift", takes.OpenedTake.RangeConfiguration.RangeData));

            Load(first);
            Label();
            // The load click opens the save prompt; its cancel button keeps the first take opened
            // and closes the prompt.
            Field<Button>(Row(second), "m_LoadButton").onClick.Invoke();
            UnityEngine.Object.FindObjectOfType<ComplexMessageBox>().CancelButton.onClick.Invoke();
            EngineHost.Step();
            Assert.Equal(first.ID, takes.OpenedTake.StorageTake.ID);
            Assert.False(PopupManager.IsPopupOpened);

            // The third button loads the second take without keeping the label, as reopening the
            // first take with no labels shows.
            Load(second, box => box.ThirdButton);
            Load(first);
            Assert.Empty(takes.OpenedTake.RangeConfiguration.Labels);

            Label();
            // The validation button saves before loading, so the label is still there when the
            // first take is reopened.
            Load(second, box => box.ValidationButton);
            Load(first);
            Assert.Single(takes.OpenedTake.RangeConfiguration.Labels);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Export to an archive, a failing export, and import into a new project that can be
        /// replayed.
        /// </summary>
        [Fact]
        public void TakesExportToOneArchiveThatImportsIntoANewProjectAndReplays()
        {
            Open();
            var storage = AbstractTakeStorage.Instance;
            var (first, second) = RecordTwoTakes();
            var export = Panel<TakeExportGUI>(GuiPanelType.Takes);
            // The select-all toggle has three states: clicking it selects every row, and clearing
            // one row leaves it partly checked.
            var selectAll = Field<TriStateToggle>(export, "m_SelectAllToggle");
            selectAll.OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.True(selectAll.FullyChecked);
            Row(first).ExportToggle.isOn = false;
            Assert.True(selectAll.PartiallyChecked);
            // Both rows are selected again before exporting.
            Row(first).ExportToggle.isOn = true;

            // The archive path is placed on standard input before the click, and the export reads
            // the chosen path from there.
            var archive = System.IO.Path.Combine(UserFolder, "Site visit.syverio");
            Console.SetIn(new System.IO.StringReader(archive));
            Field<Button>(export, "m_ExportButton").onClick.Invoke();
            // Frames run until the export's popups have closed.
            TakeJobsTests.StepUntil(() => !PopupManager.IsPopupOpened);
            Assert.True(System.IO.File.Exists(archive));
            // After a successful export the selection is cleared.
            Assert.True(selectAll.FullyUnchecked);
            // A save that fails on a full disk leaves no archive and does not report one.
            var full = System.IO.Path.Combine(UserFolder, "Full.syverio");
            // /dev/full accepts opening but fails each write with no space left, so the archive
            // cannot be written.
            System.IO.File.CreateSymbolicLink(full, "/dev/full");
            var archived = false;
            // Any log beginning with "Archived" would mean the failed save was reported as a
            // success.
            void Logged(LogType type, string message) => archived |= message.StartsWith("Archived");
            EngineHost.LogMessage += Logged;
            // The selection was cleared by the first export, so a row is selected again.
            Row(first).ExportToggle.isOn = true;
            Console.SetIn(new System.IO.StringReader(full));
            Field<Button>(export, "m_ExportButton").onClick.Invoke();
            TakeJobsTests.StepUntil(() => !PopupManager.IsPopupOpened);
            // The listener is removed before asserting so it cannot affect later logging.
            EngineHost.LogMessage -= Logged;
            // The path no longer exists after the failure, and no "Archived" message was logged.
            Assert.False(System.IO.File.Exists(full) || archived);

            // Import reads the same archive path and ends with a message box.
            Console.SetIn(new System.IO.StringReader(archive));
            Field<Button>(export, "m_ImportButton").onClick.Invoke();
            TakeJobsTests.StepUntil(() => UnityEngine.Object.FindObjectOfType<MessageBox>());
            // The new project takes the archive's file name without its extension.
            var project = storage.GetProjects().Single(p => p.Name == "Site visit");
            // Ordered by date, the imported takes keep the recording order and names, and the
            // first keeps its frame count.
            var imported = storage.ProjectTakes(project.ID).OrderBy(take => take.Date).ToArray();
            Assert.Equal(new[] { first.Name, second.Name }, imported.Select(take => take.Name));
            Assert.Equal(storage.GetMocap(first.ID).FrameCount, storage.GetMocap(imported[0].ID).FrameCount);
            TakeJobsTests.CloseMessages();

            // An imported take must load and have a positive duration.
            TakeJobsTests.Replay(imported[0]);
            Assert.True(TakeManager.Instance.Replayer.Duration > 0f);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Recorder panel: a named take with a description, the disabled controls while recording,
        /// and the timer.
        /// </summary>
        [Fact]
        public void RecorderPanelRecordsANamedTakeAndTimesIt()
        {
            Open();
            var recorder = Panel<RecorderGUI>(GuiPanelType.Recorder);
            var timer = Panel<RecordTimerGui>(GuiPanelType.Recorder);
            var takes = TakeManager.Instance;
            ITake recorded = null;
            // The ??= keeps only the first take reported, which is the one carrying the typed
            // name.
            takes.OnTakeRecorded += take => recorded ??= take;
            Field<InputField>(recorder, "m_TakeNameInput").text = "Lift";
            Field<InputField>(recorder, "m_DescriptionInput").text = "Pallet";
            Field<Button>(recorder, "m_RecordButton").onClick.Invoke();
            Assert.True(takes.Recorder.Recording);
            // While recording, the record button and the name input are locked.
            Assert.False(Field<Button>(recorder, "m_RecordButton").interactable);
            Assert.False(Field<InputField>(recorder, "m_TakeNameInput").interactable);
            // Real time must pass for the timer to move, because the recorder's clock counts real
            // time rather than frame steps.
            System.Threading.Thread.Sleep(120);
            EngineHost.Run(3);
            Assert.NotEqual("00m:00s:000ms", timer.Timer.text);

            Field<Button>(recorder, "m_StopRecordButton").onClick.Invoke();
            EngineHost.Step();
            Assert.False(takes.Recorder.Recording);
            Assert.Equal(("Lift", "Pallet"), (recorded.Name, recorded.Comment));
            // After stopping, the description input is cleared for the next take.
            Assert.Equal("", recorder.TakeDescription);
            // The timer shows the recorder's total time in the same format that ToFormattedString
            // produces.
            Assert.Equal(TimeSpan.FromSeconds(takes.Recorder.Time).ToFormattedString(), timer.Timer.text);
            Assert.True(Field<Button>(recorder, "m_RecordButton").interactable);
        }

        /// <summary>
        /// Replayer panel controls: play and pause, speed steps, seeking with the time cursor, and
        /// stop.
        /// </summary>
        [Fact]
        public void ReplayerPanelPlaysPausesChangesSpeedStopsAndSeeks()
        {
            Open();
            var (take, _) = RecordTwoTakes();
            TakeJobsTests.Replay(take);
            TakeJobsTests.CloseMessages();
            var replayer = TakeManager.Instance.Replayer;
            var panel = Panel<ReplayerGUI>(GuiPanelType.Replayer);
            // Clicks a serialized button of the panel and returns it so its state can be checked.
            Button Click(string button)
            {
                var clicked = Field<Button>(panel, button);
                clicked.onClick.Invoke();
                return clicked;
            }

            // Play hides its own button and shows the pause button.
            Assert.False(Click("m_PlayButton").gameObject.activeSelf);
            Assert.True(replayer.Playing);
            Assert.True(Field<Button>(panel, "m_PauseButton").gameObject.activeSelf);
            Click("m_PauseButton");
            Assert.False(replayer.Playing);

            // Select is lazy: the clicks happen only when Assert.Equal enumerates the sequence, in
            // order, each followed by a read of the speed text.
            var speeds = new[] { "m_AccelerateButton", "m_AccelerateButton", "m_AccelerateButton", "m_AccelerateButton", "m_AccelerateButton", "m_DecelerateButton" }
                .Select(button => { Click(button); return Field<Text>(panel, "m_SpeedText").text; });
            // Speed doubles from x1 up to x16 and stays there on a fifth press; one deceleration
            // then gives x8.
            Assert.Equal(new[] { "x2", "x4", "x8", "x16", "x16", "x8" }, speeds);
            // From x8, six decelerations give x4, x2, x1, x0.5 and x0.25, and the sixth stays at
            // x0.25, the floor.
            for (var i = 0; i < 6; i++)
                Click("m_DecelerateButton");
            Assert.Equal((0.25f, "x0.25"), (replayer.Speed, Field<Text>(panel, "m_SpeedText").text));

            var cursor = Panel<TimeCursor>(GuiPanelType.Replayer);
            var rect = (RectTransform)cursor.transform;
            // The point three quarters of the way across the cursor's rect, converted from its
            // local space to world space.
            var pointer = new PointerEventData(EventSystem.current) { position = rect.TransformPoint(new Vector3(rect.rect.xMin + rect.rect.width * 0.75f, 0f)) };
            cursor.OnPointerDown(pointer);
            cursor.OnPointerUp(pointer);
            // Pressing and releasing there seeks to 75 % of the duration, to three decimals.
            Assert.Equal(replayer.Duration * 0.75f, replayer.Timer, 3);

            // Stop ends playback and rewinds both the timer and the cursor to zero.
            Click("m_PlayButton");
            Click("m_StopButton");
            Assert.False(replayer.Playing);
            Assert.Equal(0f, replayer.Timer);
            Assert.Equal(0f, cursor.value);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Measure editors of the label popup write typed values into the new label and read them
        /// back when it is edited.
        /// </summary>
        [Fact]
        public void MeasureEditorsOfALabelWriteAndReadBackItsMeasures()
        {
            Open();
            var (take, _) = RecordTwoTakes();
            TakeJobsTests.Replay(take);
            TakeJobsTests.CloseMessages();
            var labels = Panel<CYTATOR.Syverio.Labeling.UI.LabelsWidget>(GuiPanelType.DashboardTimeline);
            labels.OpenLabelCreationPopup();
            var popup = UnityEngine.Object.FindObjectOfType<CYTATOR.Syverio.Labeling.UI.LabelConfigurationPopup>();
            // The toggles are indexed by the Assessment value; choosing X35109 builds that
            // method's measure editors.
            Field<Toggle[]>(popup, "m_AssessmentToggles")[(int)Assessment.X35109].isOn = true;
            // Picks the editor of a type by its position among editors of that type in the popup.
            T Editor<T>(int index = 0) where T : AbstractMeasureGui => popup.GetComponentsInChildren<T>()[index];
            // The typed -12.5 is read back below as 12.5.
            Editor<InputMeasureGui>().GetComponent<InputField>().text = "-12.5";
            Editor<ToggleGroupMeasureGui>().toggles[(int)MovementType.PushOrPull].isOn = true;
            Editor<ToggleMeasureGui>().GetComponent<Toggle>().isOn = true;
            Editor<FlagToggleMeasureGui>().flags[2].isOn = true;
            Editor<SliderMeasureGui>(1).GetComponent<Slider>().value = 3;
            // Validating creates the label on the opened take.
            popup.ValidationButton.onClick.Invoke();
            EngineHost.Step();

            var label = TakeManager.Instance.OpenedTake.RangeConfiguration.Labels.Single();
            Assert.Equal(Assessment.X35109, label.Assessment);
            // A measure is stored as a generic wrapper, so its Value field is read by reflection;
            // a measure the label lacks gives null.
            object Measure(AssessmentMeasure measure) => label.GetMeasure(measure, out var value) ? value.GetType().GetField("Value").GetValue(value) : null;
            Assert.Equal(12.5f, Measure(AssessmentMeasure.WeightHandled));
            Assert.Equal((int)MovementType.PushOrPull, Measure(AssessmentMeasure.MovementType));
            Assert.Equal(true, Measure(AssessmentMeasure.OneHandManipulation));
            // The third flag sets UnstableLoad.
            Assert.Equal((int)ManipulationCondition.UnstableLoad, Measure(AssessmentMeasure.ManipulationConditions));
            Assert.Equal(3, Measure(AssessmentMeasure.X35PullFrequency));
            // A measure left untouched in the popup is not stored on the label.
            Assert.Null(Measure(AssessmentMeasure.OperationEnvironment));

            // The edition popup is opened on the label's line and shows the stored values.
            labels.OpenLabelEditionPopup(labels.GetComponentInChildren<CYTATOR.Syverio.Labeling.UI.LabelLineGui>(true));
            popup = UnityEngine.Object.FindObjectsOfType<CYTATOR.Syverio.Labeling.UI.LabelConfigurationPopup>().Last();
            Assert.Equal("12.5", Editor<InputMeasureGui>().GetComponent<InputField>().text);
            Assert.True(Editor<FlagToggleMeasureGui>().flags[2].isOn);
            Assert.Equal(3f, Editor<SliderMeasureGui>(1).GetComponent<Slider>().value);
            // The second flag editor was loaded but not changed, so it is not dirty.
            Assert.False(Editor<FlagToggleMeasureGui>(1).IsDirty());
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Live views follow the focused avatar and its loaded method: ErgoSquare colours, the RULA
        /// graph and stamps, wrist grading, and falling back to None.
        /// </summary>
        [Fact]
        public void LiveViewsFollowTheFocusedAvatarAndItsMethod()
        {
            Open();
            var avatar = AssessmentJobsTests.SceneHumanoid();
            TakeJobsTests.CloseMessages();
            var ergo = ErgoController.Instance;
            // The avatar is bent and a fabrication order spans three 0.1 s frames while recording,
            // which gives ErgoSquare a result to show.
            ergo.LoadAssessment(RapidAssessment.ErgoSquare);
            var manager = avatar.GetComponent<ErgoSquareHumanoidManager>();
            AssessmentJobsTests.Pose(avatar, AssessmentJobsTests.Bent);
            TakeManager.Instance.StartRecording();
            manager.BeginFabricationOrder("Order");
            EngineHost.Run(3, 0.1f);
            manager.EndFabricationOrder();
            TakeManager.Instance.StopRecording();
            EngineHost.Step();
            var snap = Panel<RapidStampAssessmentScoreGui>(GuiPanelType.SnapAssessment);
            var square = snap.GetComponentInChildren<ErgoSquareGUI>();
            var evaluation = manager.Evaluation;
            // A non-zero shoulder result makes the colour check meaningful; the colour is looked
            // up in the score colour table by that result.
            Assert.NotEqual(0, (int)evaluation.ShouldersResult);
            Assert.Equal(SyverioColor.ExtendedScoresColors[(int)evaluation.ShouldersResult], square.ShouldersImage.color);
            var text = Panel<RapidAssessmentTextGui>(GuiPanelType.AssessmentResult);
            Assert.Equal(RapidAssessment.ErgoSquare.GetTranslation(), text.Text);

            ergo.LoadAssessment(RapidAssessment.Rula);
            EngineHost.Run(5, 0.1f);
            // Loading RULA removes the ErgoSquare widget; Unity's overloaded bool conversion is
            // false for a destroyed object.
            Assert.False(square);

            var graph = Panel<LiveTimeline>(GuiPanelType.LiveTimeline).ErgonomicsGraph;
            Assert.True(graph.isActiveAndEnabled);
            var points = Field<System.Collections.Generic.List<Vector2>>(graph, "Points");
            Assert.NotEmpty(points);
            var score = avatar.Assessment.GetScore<BasicAssessmentScore>().Result;
            // RULA's graph spans scores 1 to 7, and its newest point is placed at the higher of
            // the avatar's first two scores.
            Assert.Equal((1f, 7f), (graph.VerticalAxis.Min, graph.VerticalAxis.Max));
            Assert.Equal(graph.VerticalAxis.AxisValueToLocalPosition(Mathf.Max(score[0], score[1])), points.Last().y, 3);

            var stamps = Field<GameObject[]>(Panel<AssessmentResultGui>(GuiPanelType.AssessmentResult), "m_Stamps");
            // Only the RULA stamp is active, and it shows the avatar's first result.
            Assert.Equal(new[] { (int)Assessment.Rula }, Enumerable.Range(0, stamps.Length).Where(i => stamps[i].activeSelf));
            Assert.Equal(avatar.Assessment.Score.GetResult(0).ToString(), Field<Text>(stamps[(int)Assessment.Rula].GetComponent<AssessmentResultStamp>(), "m_ResultText").text);

            // The wrist is graded on its angle whatever its direction.
            var wrist = Field<RealTimeStampGUI[]>(snap, "rapidLeftSideStamps")[(int)RapidSide.Wrist];
            var grades = new[] { 40f, -40f }.Select(angle =>
            {
                AssessmentJobsTests.Pose(avatar, AssessmentJobsTests.Neutral.Append((HumanBodyBones.LeftHand, new Vector3(0, 0, angle))).ToArray());
                EngineHost.Run(2, 0.1f);
                return wrist.Value;
            }).ToArray();
            // Both directions give the same grade, and it differs from the grade of the wrist's
            // first note.
            Assert.Equal(grades[0], grades[1]);
            Assert.NotEqual(grades[0], Rula.WristNotes[0].ToString());

            // Without a licence the selectors offer no method but None.
            Panel<RapidAssessmentButton>(GuiPanelType.AssessmentResult).GetComponent<Button>().onClick.Invoke();
            Assert.Equal(RapidAssessment.None, ergo.AssessmentType);
            Assert.Equal(RapidAssessment.None.GetTranslation(), text.Text);
            var dropdown = Panel<RapidAssessmentsDropdown>(GuiPanelType.AssessmentResult).GetComponent<Dropdown>();
            Assert.Equal(new[] { RapidAssessment.None.GetTranslation() }, dropdown.options.Select(option => option.text));
            Assert.False(graph.isActiveAndEnabled);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Statistics panel for the opened take: RULA mean and limb results, limb cards and the
        /// per-method views, including Muri by technical action.
        /// </summary>
        [Fact]
        public void StatisticsPanelShowsTheResultsOfTheOpenedTakeByMethod()
        {
            Open();
            var panel = GuiPanelsManager.GetPanel(GuiPanelType.MSDStatistics);
            // Before any take is opened, the limb statistics are hidden.
            Assert.False(Panel<LimbStatisticsGUI>(GuiPanelType.MSDStatistics).gameObject.activeSelf);
            TakeJobsTests.Replay(TakeJobsTests.Record(20, StatisticJobsTests.Pose));
            TakeJobsTests.CloseMessages();
            var stats = StatisticsController.Instance;
            ErgoController.Instance.LoadAssessment(RapidAssessment.Rula);
            // Thirty 0.1 s frames give the statistics time to cover the replayed take.
            EngineHost.Run(30, 0.1f);

            var mean = Panel<RulaRebaMeanScoreGUI>(GuiPanelType.MSDStatistics);
            // The global text shows the computed mean against RULA's maximum of 7.
            Assert.Equal((stats.StatisticsData.MeanScore.ToString(), "7"), (Field<Text>(mean, "m_GlobalScoreText").text, Field<Text>(mean, "m_GlobalMaxText").text));
            var limbs = ((RulaStatisticResult)stats.Results).GetMeanLimbsData();
            var sliders = Panel<LimbStatisticsGUI>(GuiPanelType.MSDStatistics).LimbSliders;
            // A limb slider shows its mean rounded to a whole number.
            Assert.Equal(Mathf.Round(limbs[(int)StatsBone.Trunk]), sliders[(int)StatsBone.Trunk].GetComponent<Slider>().value);
            // The legs slider's container is hidden under RULA.
            Assert.False(sliders[(int)StatsBone.Legs].transform.parent.parent.gameObject.activeSelf);
            // Selecting the left shoulder in the limb selector retitles the reviewed bone.
            Panel<AvatarLimbSelector>(GuiPanelType.MSDStatistics).Limbs[(int)StatsBone.LeftShoulder].isOn = true;
            Assert.EndsWith(StatsBone.LeftShoulder.GetTranslation(), Panel<StatisticStampFactory>(GuiPanelType.MSDStatistics).ReviewedBoneTitle.text);
            // A card for each of the five classes of the upper arm, sharing the whole take (the
            // trunk's cards go at the frame's end).
            EngineHost.Step();
            // The five percentages must add up to exactly 100.
            var cards = Panel<StatisticStampFactory>(GuiPanelType.MSDStatistics).GetComponentsInChildren<StatisticStampGui>();
            Assert.Equal(5, cards.Length);
            Assert.Equal(100, cards.Sum(card => int.Parse(card.Value.TrimEnd('%'))));
            var distance = Panel<StatisticsThumbnail>(GuiPanelType.MSDStatistics).InfoStamps[(int)StampType.Distance];
            Assert.NotEqual("", distance.ValueText.text);
            var period = Panel<ReviewedPeriodText>(GuiPanelType.MSDStatistics).GetComponent<Text>();
            // With no period chosen, the whole take is reviewed.
            Assert.Equal("Overall capture review", period.text);

            var rangeData = TakeManager.Instance.OpenedTake.RangeConfiguration.RangeData;
            // A "Lift" technical action covering the first quarter of the take, which gives Muri a
            // second row.
            TakeManager.Instance.OpenedTake.RangeConfiguration.TechnicalActions.TechnicalActionsSet["Lift"] = new TechnicalAction(new TechnicalActionSerializable
            {
                Name = "Lift", Color = 0xFF0000FF, Ranges = new[] { new TimeRangeSerializable(0f, TakeManager.Instance.Replayer.Duration / 4f) },
            }, rangeData);
            // For each method, exactly one view activator is active in the panel, and its single
            // method is the one loaded.
            foreach (var method in new[] { RapidAssessment.Eaws, RapidAssessment.ErgoSquare, RapidAssessment.ReachZones, RapidAssessment.Muri })
            {
                ErgoController.Instance.LoadAssessment(method);
                EngineHost.Step();
                Assert.Equal(new[] { method }, panel.GetComponentsInChildren<AssessmentViewActivator>()
                    .Select(view => Field<RapidAssessment[]>(view, "m_Assessments").Single()));
            }
            // The row of a technical action scores its periods only, the first row the whole take.
            var rows = Panel<MuriStatisticsGUI>(GuiPanelType.MSDStatistics).GetComponentsInChildren<MuriActivityItem>();
            // Muri lists a Global row and one row per technical action; the Global row shows the
            // mean score of the results.
            Assert.Equal(new[] { "Global", "Lift" }, rows.Select(row => row.Description.text));
            Assert.Equal(((MuriStatisticResult)stats.Results).MeanScore.ToString(), rows[0].MuriScore.text);
            // Scoring only the first quarter gives the Lift row a different score from the whole
            // take.
            Assert.NotEqual(rows[0].MuriScore.text, rows[1].MuriScore.text);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Dashboard timeline: the take's title, moving the zoom range within its bounds, and the
        /// tab switch for a method without limbs.
        /// </summary>
        [Fact]
        public void DashboardTimelineShowsTheOpenedTakeAndMovesItsZoomRange()
        {
            Open();
            var take = TakeJobsTests.Record(20, StatisticJobsTests.Pose);
            TakeJobsTests.Replay(take);
            TakeJobsTests.CloseMessages();
            var timeline = Panel<DashboardTimeline>(GuiPanelType.DashboardTimeline);
            Assert.Equal(take.Name, Field<Text>(timeline, "m_LabelManagerTitle").text);

            var zoom = timeline.GetComponent<CYTATOR.Syverio.Labeling.UI.AbscissaConfiguration>().ZoomSlider;
            // Tenths of the take, as the graph's zoom range counts in time.
            var tenth = zoom.Bounds.Maximum / 10f;
            // A minimum range of one tenth with handles at 2 and 4 gives a window two tenths wide.
            zoom.Bounds.MinRange = tenth;
            zoom.MaximumHandle.Value = 4 * tenth;
            zoom.MinimumHandle.Value = 2 * tenth;
            (int, int) Offset(float offset)
            {
                zoom.OffsetRange(offset * tenth);
                return (Mathf.RoundToInt(zoom.MinimumHandle.Value / tenth), Mathf.RoundToInt(zoom.MaximumHandle.Value / tenth));
            }
            // From 2–4, +3 gives 5–7 and -4 gives 1–3. A shift of +20 stops the window at 8–10 and
            // -20 at 0–2, keeping its width of two.
            Assert.Equal((5, 7), Offset(3f));
            Assert.Equal((1, 3), Offset(-4f));
            Assert.Equal((8, 10), Offset(20f));
            Assert.Equal((0, 2), Offset(-20f));

            // A method without limbs leaves the graph tabs for the labels.
            var graphs = Field<Toggle>(timeline.GetComponent<CYTATOR.Syverio.Graph.GraphManager>(), "m_AssessmentGraphsTabToggle");
            graphs.isOn = true;
            ErgoController.Instance.LoadAssessment(RapidAssessment.Eaws);
            Assert.True(Field<Toggle>(timeline, "m_LabelsTabToggle").isOn);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// Manual handling view: NIOSH and X35109 lifts of the opened take, listed by method.
        /// </summary>
        [Fact]
        public void ManualHandlingViewListsTheLiftsOfTheOpenedTakeByMethod()
        {
            Open();
            var take = TakeJobsTests.Record(20, StatisticJobsTests.Pose);
            TakeJobsTests.Replay(take);
            TakeJobsTests.CloseMessages();
            var configuration = TakeManager.Instance.OpenedTake.RangeConfiguration;
            // NIOSH gets two 12 kg lifts and X35109 one.
            foreach (var (assessment, lifts) in new[] { (Assessment.Niosh, 2), (Assessment.X35109, 1) })
            {
                var label = new LabelLine(assessment, assessment.ToString(), configuration.RangeData);
                label.AddMeasure(AssessmentMeasure.WeightHandled, new Measure<float>(12f));
                for (var lift = 0; lift < lifts; lift++)
                    label.TryInsertRange(RangeFactory.Create(label, lift * 0.2f, lift * 0.2f + 0.1f, 0));
                configuration.Labels.Add(label);
            }
            // Saving and replaying again reloads the take with its labels.
            TakeManager.Instance.SaveTakeData();
            TakeJobsTests.Replay(take);

            var view = Panel<ManualHandlingView>(GuiPanelType.ManualHandlingStatistics);
            var niosh = Panel<NioshStatisticsGUI>(GuiPanelType.ManualHandlingStatistics);
            var x35109 = Panel<X35109StatisticsGUI>(GuiPanelType.ManualHandlingStatistics);
            // NIOSH is shown first and X35109 is hidden.
            Assert.Equal((true, false), (niosh.gameObject.activeSelf, x35109.gameObject.activeSelf));
            // The view scores the lifts that it shows, before their tiles start.
            var rows = niosh.GetComponentsInChildren<NioshStatisticsItem>();
            Assert.Equal(2, rows.Length);
            // The RWL text of each NIOSH row must not show zero.
            Assert.All(rows, item => Assert.NotEqual("0.0 Kg", Field<Text>(item, "m_RwlText").text));
            var dropdown = Field<Dropdown>(view, "m_ManualHandlingDropdown");
            // The dropdown's second entry switches the view to X35109.
            dropdown.value = 1;
            Assert.Equal((false, true), (niosh.gameObject.activeSelf, x35109.gameObject.activeSelf));
            var row = Assert.Single(x35109.GetComponentsInChildren<X35109StatisticsItem>());
            Assert.Equal("X35109", row.GetComponentsInChildren<Text>(true).First().text);
            // 12 kg is over the 10 kg maximum: shown under the last marker.
            var weight = Field<Text>(row, "m_WeightText");
            // The weight label is placed under the AboveMax threshold marker.
            Assert.Equal(("12 Kg", "m_Thresholds.AboveMax"), (weight.text, weight.transform.parent.name));
            // A lift's tile tells on its first hover that the licence refuses NIOSH.
            EngineHost.Step();
            var tile = Panel<CYTATOR.Syverio.Labeling.UI.NioshLabelGui>(GuiPanelType.DashboardTimeline).gameObject;
            ExecuteEvents.Execute(tile, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
            Assert.True(Tooltip.Instance.gameObject.activeSelf);
            // Hovering shows a tooltip rather than a popup.
            Assert.Equal("Your license prevents you from using Niosh.", Tooltip.Instance.TooltipText.text);
            Assert.False(PopupManager.IsPopupOpened);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }

        /// <summary>
        /// An expandable section toggles its content and its two icons.
        /// </summary>
        [Fact]
        public void ExpandableSectionsShowAndHideTheirContent()
        {
            Open();
            var screen = GuiPanelsManager.GetPanel(GuiPanelType.Projects).transform;
            // Instantiates the placeholder prefab of the component under the projects panel.
            T Part<T>() where T : Component => UnityEngine.Object.Instantiate(Host.Placeholders.Prefab<T>(), screen);

            var section = Part<ExpandableSectionController>();
            // One frame starts the section, which begins collapsed.
            EngineHost.Step();
            Assert.False(section.Content.activeSelf);
            section.ExpandButton.onClick.Invoke();
            Assert.Equal((true, true, false), (section.Content.activeSelf, section.ExpandedImage.gameObject.activeSelf, section.CollapsedImage.gameObject.activeSelf));
            // While expanded, the button's image is the expanded image.
            Assert.Equal(section.ExpandedImage, section.ExpandButton.image);
            section.ExpandButton.onClick.Invoke();
            Assert.False(section.Content.activeSelf);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
