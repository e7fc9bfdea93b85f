/*
 * Exercises labels and technical actions of a take: the range rules of LabelLine and
 * TechnicalActionComposite on plain data, saving and reloading them with a take, live labelling
 * while recording, the measures labels give the focused avatar during replay, and the dashboard
 * screens that create, edit and remove them. Scene tests start from LoadScene, record a take with
 * TakeJobsTests.Record and open it with Replay. They then drive the UI by invoking button handlers
 * and call EngineHost.Step so the frame's updates have run before asserting. Popup<T> takes the
 * last instance FindObjectsOfType returns, and Validate and Menu build on it.
 */
using System.IO;
using System.Linq;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.IO;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Labeling.UI;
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
    public class LabelJobsTests : EngineScene
    {
        /// <summary>
        /// Flattens a line's ranges into (begin, end) pairs in the order the line holds them, so
        /// assertions compare a whole line with one array literal.
        /// </summary>
        private static (float, float)[] Bounds(AbstractRangeLine line) => line.Ranges.Select(range => (range.BeginTime, range.EndTime)).ToArray();

        /// <summary>
        /// Builds the serializable form of a technical action with a fixed color; each (begin, end)
        /// pair becomes one TimeRangeSerializable, so Action("Lift", (5, 7)) yields one range from
        /// 5 to 7.
        /// </summary>
        private static TechnicalActionSerializable Action(string name, params (float, float)[] ranges) => new TechnicalActionSerializable
        {
            Name = name,
            Color = 0xFF0000FF,
            Ranges = ranges.Select(range => new TimeRangeSerializable(range.Item1, range.Item2)).ToArray(),
        };

        /// <summary>
        /// Records a take of the given frames, opens it and returns the dashboard's widget.
        /// </summary>
        private static T Dashboard<T>(int frames) where T : Component
        {
            LoadScene();
            TakeJobsTests.Replay(TakeJobsTests.Record(frames));
            TakeJobsTests.CloseMessages();
            // Passing true to GetComponentInChildren also searches inactive children, so the
            // widget is found even when its tab is not the one shown.
            return GuiPanelsManager.GetPanel(GuiPanelType.DashboardTimeline).GetComponentInChildren<T>(true);
        }

        private static T Popup<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Last();

        private static void Validate<T>() where T : InteractablePopupWindow
        {
            // Clicks the popup's validation button, then steps one frame so the updates triggered
            // by the click have run before the next lookup.
            Popup<T>().ValidationButton.onClick.Invoke();
            EngineHost.Step();
        }

        /// <summary>
        /// Right-clicks the tile and picks the item of its context menu.
        /// </summary>
        private static void Menu(AbstractRangeComponent tile, string item)
        {
            // A right-click opens the tile's context menu; the item is then picked by its button
            // text, and Single fails the test if the menu lacks that item or holds it twice.
            tile.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right });
            ContextMenuGUI.Instance.GetComponentsInChildren<Button>().Single(button => button.GetComponentInChildren<Text>().text == item).onClick.Invoke();
            EngineHost.Step();
        }

        [Fact]
        public void RangeEditingRules()
        {
            var data = new RangeData(20f);
            var label = new LabelLine(Assessment.Rula, "Carry", data);
            label.TryInsertRange(RangeFactory.Create(label, 2, 4));
            label.TryInsertRange(RangeFactory.Create(label, 8, 10));
            // With 2–4 and 8–10 in place, 3–9 overlaps both and is refused, yet afterwards the
            // label holds a single range 2–10.
            Assert.Equal(InsertResult.RangesOverlapping, label.TryInsertRange(RangeFactory.Create(label, 3, 9)));
            Assert.Equal(new[] { (2f, 10f) }, Bounds(label));

            // The composite gathers the periods of every action: Screw's 1–4 and 10–12 and Lift's
            // 5–7.
            var composite = new TechnicalActionComposite(new[] { Action("Screw", (1, 4), (10, 12)), Action("Lift", (5, 7)) }, data);
            var lift = composite.TechnicalActionsSet["Lift"];
            // Lift 2–11 crosses Screw's 1–4 and 10–12 as well as Lift's own 5–7, so it is refused
            // as overlapping.
            Assert.Equal(InsertResult.RangesOverlapping, composite.TryInsertRange(RangeFactory.Create(lift, 2, 11)));
            // 4.2–5.5 lands in the one-second gap between Screw's 1–4 and Lift's 5–7 and is
            // refused as too small.
            Assert.Equal(InsertResult.TooSmallRange, composite.TryInsertRange(RangeFactory.Create(lift, 4.2f, 5.5f)));
            // A begin inside a period is moved to that period's end: the insert fits the gap.
            var added = RangeFactory.Create(lift, 6, 9);
            // Lift takes the period before the composite adds the same object; the composite's
            // bounds then list every action's periods together.
            lift.TryInsertRange(added);
            Assert.Equal(InsertResult.Success, composite.TryInsertRange(added));
            Assert.Equal(new[] { (1f, 4f), (5f, 7f), (7f, 9f), (10f, 12f) }, Bounds(composite));

            // A move into a too small gap is refused and rolled back; a free move is applied to both lines.
            composite.SaveForRollback(added);
            var moved = added.Clone();
            // Moved by 3.5, the clone spans 10.5–12.5, over Screw's 10–12; the result is
            // TooSmallRange, not an overlap.
            moved.OffsetRange(3.5f);
            Assert.Equal(InsertResult.TooSmallRange, composite.TryMoveRange(moved));
            // Rollback restores what SaveForRollback recorded, so the composite lists the same
            // four periods as before the attempt.
            composite.Rollback();
            Assert.Equal(new[] { (1f, 4f), (5f, 7f), (7f, 9f), (10f, 12f) }, Bounds(composite));
            composite.SaveForRollback(added);
            moved = added.Clone();
            // Moved by 0.5, the clone spans 7.5–9.5, clear of Lift's 5–7 and Screw's 10–12.
            moved.OffsetRange(0.5f);
            Assert.Equal(InsertResult.Success, composite.TryMoveRange(moved));
            // The move has to be applied to Lift as well as to the composite; only then does Lift
            // list 5–7 and 7.5–9.5.
            Assert.Equal(InsertResult.Success, lift.TryMoveRange(moved));
            Assert.Equal(new[] { (5f, 7f), (7.5f, 9.5f) }, Bounds(lift));

            // Removal, like insertion and moves, is done on both the composite and the action;
            // afterwards each holds only its first periods.
            composite.RemoveRange(moved);
            lift.RemoveRange(moved);
            Assert.Equal(new[] { (1f, 4f), (5f, 7f), (10f, 12f) }, Bounds(composite));
            Assert.Equal(new[] { (5f, 7f) }, Bounds(lift));

            // Renaming keeps the same TechnicalAction object under the new key; a name already in
            // use or a blank one is refused with false.
            Assert.True(composite.RenameTechnicalAction("Lift", "Carry"));
            Assert.False(composite.RenameTechnicalAction("Carry", "Screw"));
            Assert.False(composite.RenameTechnicalAction("Carry", " "));
            Assert.Same(lift, composite.TechnicalActionsSet["Carry"]);
        }

        [Fact]
        public void TakeLabelsAndTechnicalActionsSaveAndReload()
        {
            LoadScene();
            var storageTake = TakeJobsTests.Record(20);
            TakeJobsTests.Replay(storageTake);
            var takes = TakeManager.Instance;
            var configuration = takes.OpenedTake.RangeConfiguration;
            // A freshly opened take starts clean; adding the label and period below marks it
            // dirty, and saving clears the flag again.
            Assert.False(takes.IsDirty);

            // The label is locked and gets an int and a float measure, so the reload checks both
            // measure types and the lock.
            var label = new LabelLine(Assessment.Rula, "Carry", configuration.RangeData) { Locked = true };
            label.AddMeasure(AssessmentMeasure.LeftLoad, new Measure<int>(2));
            label.AddMeasure(AssessmentMeasure.WeightHandled, new Measure<float>(12.5f));
            label.TryInsertRange(RangeFactory.Create(label, 0.1f, 0.4f, 0.1f));
            configuration.Labels.Add(label);
            var action = new TechnicalAction("Screw", new Color32(10, 20, 30, 255), configuration.RangeData);
            // The action is registered under its name, then its period goes into the action and
            // into the composite, in the order RangeEditingRules uses.
            configuration.TechnicalActions.TechnicalActionsSet.Add(action.Name, action);
            var period = RangeFactory.Create(action, 0.2f, 0.5f, 0.1f);
            action.TryInsertRange(period);
            configuration.TechnicalActions.TryInsertRange(period);
            Assert.True(takes.IsDirty);
            takes.SaveTakeData();
            Assert.False(takes.IsDirty);
            // The configuration is saved to a file in the take's folder whose name starts with
            // Configuration-.
            var filename = AbstractTakeStorage.Instance.GetConfigurationFilename(storageTake.ID);
            Assert.StartsWith("Configuration-", filename);
            Assert.True(File.Exists(storageTake.TakeFile(filename)));

            var opened = takes.OpenedTake;
            takes.StartReplay(storageTake.ID);
            // The wait compares with the previous OpenedTake, so it only ends once a new take
            // object has been loaded from the saved files.
            TakeJobsTests.StepUntil(() => takes.TakeOpened && takes.OpenedTake != opened);
            configuration = takes.OpenedTake.RangeConfiguration;
            Assert.False(takes.IsDirty);
            var loaded = configuration.Labels.Single();
            // Name, assessment and lock survive the round trip; Shown was never set and reads
            // true.
            Assert.Equal(("Carry", Assessment.Rula, true, true), (loaded.Name, loaded.Assessment, loaded.Locked, loaded.Shown));
            Assert.Equal(new[] { (0.1f, 0.4f) }, Bounds(loaded));
            Assert.True(loaded.GetMeasure(AssessmentMeasure.WeightHandled, out var weight));
            Assert.Equal(12.5f, ((Measure<float>)weight).Value);
            Assert.True(loaded.GetMeasure(AssessmentMeasure.LeftLoad, out var load));
            Assert.Equal(2, ((Measure<int>)load).Value);
            var loadedAction = configuration.TechnicalActions.TechnicalActionsSet["Screw"];
            // The loaded Color is compared with the saved Color32 converted to Color.
            Assert.Equal((Color)new Color32(10, 20, 30, 255), loadedAction.Color);
            Assert.Equal(new[] { (0.2f, 0.5f) }, Bounds(configuration.TechnicalActions));

            // The labels' tab is open: the period shows once its tab is, the locked label stays.
            var dashboard = GuiPanelsManager.GetPanel(GuiPanelType.DashboardTimeline);
            (int, int) Shown() => (dashboard.GetComponentsInChildren<LabelGui>().Length, dashboard.GetComponentsInChildren<PeriodGui>().Length);
            // Counts (label tiles, period tiles) on the dashboard; with the labels' tab open there
            // is one label and no period.
            Assert.Equal((1, 0), Shown());
            // The tab toggle is a private field read by name through ScreenTests.Field; a pointer
            // click on it opens the technical actions' tab.
            var tab = ScreenTests.Field<Toggle>(dashboard.GetComponentInChildren<DashboardTimeline>(), "m_TechnicalActionsTabToggle");
            ExecuteEvents.Execute(tab.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.Equal((1, 1), Shown());
        }

        [Fact]
        public void LiveLabellingStampsTheRecordTime()
        {
            LoadScene();
            var labelling = TakeJobsTests.SceneHumanoid().GetComponent<HumanoidLabelingRecorder>();
            var recorder = TakeManager.Instance.Recorder;
            // Recorder times read just before each call; they bound the times saved in the
            // configuration.
            float actionBegin = 0, labelBegin = 0, actionEnd = 0;
            // Reads the recorder's clock into time before running the call, so the stamp is never
            // later than the call itself.
            void Stamp(ref float time, System.Action act)
            {
                time = (float)recorder.Time;
                act();
            }
            var take = TakeJobsTests.Record(12, frame =>
            {
                // The Started flags keep each call to one, should the callback run more than once
                // for the same frame.
                if (frame == 2 && !labelling.TechnicalActionStarted) Stamp(ref actionBegin, () => labelling.BeginTechnicalAction("Assembly"));
                if (frame == 5 && !labelling.LabelStarted) Stamp(ref labelBegin, () => labelling.BeginLabel("Carry"));
                if (frame == 8 && labelling.TechnicalActionStarted) Stamp(ref actionEnd, labelling.EndTechnicalAction);
            });
            // The recorder's time once the take is recorded: an upper bound for the action's end
            // and the label's exact end.
            var recordEnd = (float)recorder.Time;

            var filename = AbstractTakeStorage.Instance.GetConfigurationFilename(take.ID);
            Assert.StartsWith("Configuration-", filename);
            // The saved file is read straight from disk, so the test checks what recording wrote
            // and not the in-memory take.
            var saved = Serializer.Deserialize<RangeConfigurationSerializable>(take.TakeFile(filename));
            var action = saved.TechnicalActions.Single();
            Assert.Equal("Assembly", action.Name);
            // Each saved time lies between the stamp taken before its call and the next stamp,
            // e.g. the action's start between its own begin and the label's begin.
            Assert.InRange(action.Ranges.Single().Start, actionBegin, labelBegin);
            Assert.InRange(action.Ranges.Single().End, actionEnd, recordEnd);
            var label = saved.Labels.Single();
            Assert.Equal("Carry", label.Name);
            Assert.InRange(label.Ranges.Single().Start, labelBegin, actionEnd);
            // The label is never ended, so its range closes at the record's end.
            Assert.Equal(recordEnd, label.Ranges.Single().End);
        }

        [Fact]
        public void LabelsSetTheFocusedAvatarsMeasuresWhileReplayIsInTheirRanges()
        {
            LoadScene();
            TakeJobsTests.Replay(TakeJobsTests.Record(30));
            var takes = TakeManager.Instance;
            var labels = takes.OpenedTake.RangeConfiguration;
            // Adds a Carry label to the open take's configuration with the given left load over
            // one range from begin to end.
            LabelLine Label(float begin, float end, int load)
            {
                var label = new LabelLine(Assessment.Rula, "Carry", labels.RangeData);
                label.AddMeasure(AssessmentMeasure.LeftLoad, new Measure<int>(load));
                label.TryInsertRange(RangeFactory.Create(label, begin, end, 0.1f));
                labels.Labels.Add(label);
                return label;
            }
            // First label: 0.1–0.4, load 2, seated; second label: 0.3–0.6, load 3, no seated
            // measure.
            Label(0.1f, 0.4f, 2).AddMeasure(AssessmentMeasure.IsSeated, new Measure<bool>(true));
            Label(0.3f, 0.6f, 3);
            var parameters = ErgoController.Instance.FocusedAvatar.AssessmentAvatar.LabelParameters;
            (int, bool) Measures(float time)
            {
                // Playback runs forward in small steps, a seek jumps back.
                if (time > takes.Replayer.Timer)
                {
                    takes.Replayer.Resume();
                    // Runs as many 0.02 s frames as cover the distance, e.g. 0.14 s ahead gives 7
                    // frames, then pauses there.
                    EngineHost.Run(Mathf.RoundToInt((time - takes.Replayer.Timer) / 0.02f), 0.02f);
                    takes.Replayer.Pause();
                }
                else
                    takes.Replayer.SeekTime(time);
                // Read after the move, these are the values the labels under the replay time gave
                // the focused avatar.
                return (parameters.GetMeasure<int>(AssessmentMeasure.LeftLoad), parameters.GetMeasure<bool>(AssessmentMeasure.IsSeated));
            }

            Assert.Equal((2, true), Measures(0.2f));
            // At 0.34 both ranges apply: the load is the second label's 3 while seated still comes
            // from the first label.
            Assert.Equal((3, true), Measures(0.34f));
            // Leaving the first range clears its measures, the second label's load stays.
            Assert.Equal((3, false), Measures(0.5f));
            // Past both ranges the measures fall back to 0 and false.
            Assert.Equal((0, false), Measures(0.7f));
            // A seek back into the first range alone sets its values again.
            Assert.Equal((2, true), Measures(0.15f));
        }

        [Fact]
        public void TechnicalActionScreensAddRenameReviewAndRemovePeriods()
        {
            var widget = Dashboard<TechnicalActionsWidget>(100);
            var actions = TakeManager.Instance.OpenedTake.RangeConfiguration.TechnicalActions;
            // Seeks the replay to time, opens the new-period popup, sets the dropdown entry and
            // the typed name, then validates.
            void AddPeriod(float time, string name, int existing = 0)
            {
                TakeManager.Instance.Replayer.SeekTime(time);
                TakeJobsTests.Click("NewPeriod");
                Popup<PeriodCreatorPopup>().GetComponentInChildren<Dropdown>(true).value = existing;
                Popup<PeriodCreatorPopup>().GetComponentInChildren<InputField>(true).text = name;
                Validate<PeriodCreatorPopup>();
            }

            // The first period starts at the replay time 0 and spans 0–1.
            AddPeriod(0f, "Screw");
            // A period over another one is refused and leaves no trace.
            AddPeriod(0.5f, "Lift");
            // The refusal shows a message that has to be closed before the next popup opens.
            Validate<MessageBox>();
            // Picks dropdown entry 1 instead of typing a name, which gives Screw a second period.
            AddPeriod(2.5f, null, 1);
            // Only Screw exists: Lift was never added, and the last call reused Screw.
            Assert.Equal(new[] { "Screw" }, actions.TechnicalActionsSet.Keys);
            var periods = Bounds(actions.TechnicalActionsSet["Screw"]);
            Assert.Equal(2, periods.Length);
            Assert.Equal((0f, 1f), periods[0]);
            // The composite lists exactly Screw's periods, since no other action has any.
            Assert.Equal(periods, Bounds(actions));

            // Edit opens the editor of the first tile's action; its color button then opens the
            // picker.
            Menu(widget.GetComponentsInChildren<PeriodGui>().First(), "Edit");
            Popup<PeriodEditorPopup>().GetComponentInChildren<InputField>(true).text = "Screwing";
            Popup<PeriodEditorPopup>().GetComponentsInChildren<Button>(true).Single(button => button.name == "m_ColorButton").onClick.Invoke();
            // The second swatch is painted green before it is clicked, so the picked color is
            // known in advance.
            var swatch = Popup<ColorPicker>().Colors.GetChild(1);
            swatch.GetComponent<Image>().color = Color.green;
            swatch.GetComponent<Button>().onClick.Invoke();
            Validate<ColorPicker>();
            Validate<PeriodEditorPopup>();
            var action = actions.TechnicalActionsSet["Screwing"];
            Assert.Equal(("Screwing", Color.green), (action.Name, action.Color));
            var actionGui = widget.GetComponentInChildren<TechnicalActionGui>(true);
            // The rename reaches both the action's header and its tiles.
            Assert.Equal(("Screwing", "Screwing"), (actionGui.Header.RangeName, actionGui.RangesComponents.First().Name));

            TakeJobsTests.Click("ReviewAll");
            // ReviewAll hands both periods to the statistics, one range each.
            Assert.Equal(2, StatisticsController.Instance.Results.Ranges.Count);
            Menu(widget.GetComponentsInChildren<PeriodGui>().First(), "Remove");
            Validate<MessageBox>();
            // Removing the first tile after confirming leaves only the period added at 2.5.
            Assert.Equal(periods.Skip(1), Bounds(action));
            Assert.Equal(1, StatisticsController.Instance.Results.Ranges.Count);
            // Clearing the selection reviews the whole take again.
            TakeJobsTests.Click("ClearSelection");
            // 100 is the frame count of the whole recorded take.
            Assert.Equal(100, StatisticsController.Instance.StatisticsData.Frames);
        }

        [Fact]
        public void LabelScreensCreateEditShowDuplicateAndRemoveLabels()
        {
            var widget = Dashboard<LabelsWidget>(100);
            // The label created below gets Rula, the rapid assessment loaded here.
            ErgoController.Instance.LoadAssessment(RapidAssessment.Rula);
            var labels = TakeManager.Instance.OpenedTake.RangeConfiguration.Labels;
            InputField Name() => Popup<LabelConfigurationPopup>().GetComponentsInChildren<InputField>(true).Single(field => field.name == "m_InputLabelName");

            TakeJobsTests.Click("NewLabel");
            Name().text = "Carry";
            var measure = Popup<LabelConfigurationPopup>().GetComponentsInChildren<ToggleMeasureGui>(true).First();
            // The first measure toggle is switched on, so the new label stores that measure with
            // the value true.
            measure.GetComponent<Toggle>().isOn = true;
            Validate<LabelConfigurationPopup>();
            var label = labels.Single();
            Assert.Equal(("Carry", Assessment.Rula), (label.Name, label.Assessment));
            // A new label gets a single range 0–1.
            Assert.Equal(new[] { (0f, 1f) }, Bounds(label));
            Assert.True(label.GetMeasure(measure.GetAssessmentMeasureType(), out var value) && ((Measure<bool>)value).Value);

            var header = widget.GetComponentInChildren<LabelHeader>(true);
            header.EditButton.onClick.Invoke();
            Name().text = "Lifting";
            Validate<LabelConfigurationPopup>();
            // The edit renames both the label and the header's text.
            Assert.Equal(("Lifting", "Lifting"), (label.Name, header.Name.text));
            // The editor showed the stored measure, which the label keeps.
            Assert.True(label.ContainsMeasure(measure.GetAssessmentMeasureType()));
            header.ShowToggle.isOn = false;
            header.LockToggle.isOn = true;
            // The header toggles write straight through to the label, and hiding it removes its
            // tiles from the widget.
            Assert.Equal((false, true), (label.Shown, label.Locked));
            Assert.Empty(widget.GetComponentsInChildren<LabelGui>());
            // Shown again so the tile can be right-clicked below.
            header.ShowToggle.isOn = true;

            // The tile's menu holds the widget's items; a click outside closes it.
            widget.GetComponentInChildren<LabelGui>().OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right });
            Assert.Equal(new[] { "Duplicate", "Remove", "Edit" }, ContextMenuGUI.Instance.GetComponentsInChildren<Button>().Select(button => button.GetComponentInChildren<Text>().text));
            var layer = ContextMenuGUI.Instance.transform.parent.gameObject;
            // The click lands on the layer behind the menu, whose EventTrigger deactivates it.
            layer.GetComponent<EventTrigger>().OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.False(layer.activeSelf);
            EngineHost.Step();
            Menu(widget.GetComponentInChildren<LabelGui>(), "Duplicate");
            // Duplicate copies the 0–1 range as 2–3, right after it.
            Assert.Equal(new[] { (0f, 1f), (2f, 3f) }, Bounds(label));
            Menu(widget.GetComponentInChildren<LabelGui>(), "Remove");
            Validate<MessageBox>();
            // Confirming Remove drops only the clicked tile's 0–1 range; the label itself stays.
            Assert.Equal(new[] { (2f, 3f) }, Bounds(label));
            header.RemoveButton.onClick.Invoke();
            Validate<MessageBox>();
            // The header's remove button, once confirmed, deletes the whole label from the
            // configuration.
            Assert.Empty(labels);
        }
    }
}
