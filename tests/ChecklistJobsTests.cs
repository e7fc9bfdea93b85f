/*
 * Checks checklist scoring, the saving and reloading of a take's checklists file, and the
 * checklist screen's validate and edit flow. The screen test records and replays a take and
 * answers through the UI controls. It then validates, reads the result texts, and builds a fresh
 * ChecklistsConfiguration from the same take to confirm the answers were stored. The storage tests
 * build ChecklistsConfiguration directly on an inserted take. One of them first points the
 * engine's data path at a folder holding only the cognitive definition.
 */
using System;
using System.IO;
using System.Linq;
using CYTATOR.Syverio.Checklist;
using CYTATOR.Syverio.Checklist.UI;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ChecklistJobsTests : EngineScene
    {
        [Fact]
        public void ChecklistScreenShowsTheLoadedTakeValidatesAndEdits()
        {
            LoadScene();
            var take = TakeJobsTests.Record(10);
            TakeJobsTests.Replay(take);
            var gui = GuiPanelsManager.GetPanel(GuiPanelType.EnvironmentalChecklist).GetComponent<MentalChecklistGUI>();
            // Passing true includes inactive buttons, so a button that validation hid can still be
            // found; Single throws unless exactly one button has the name.
            Button Find(string name) => gui.GetComponentsInChildren<Button>(true).Single(button => button.name == name);
            var boolean = gui.GetComponentInChildren<BooleanQuestionGui>();
            Assert.Contains(boolean.GetComponentsInChildren<Text>(), text => text.text.EndsWith("Is the lighting sufficient for the task?"));

            boolean.GetComponentInChildren<Toggle>().isOn = false;
            gui.GetComponentInChildren<EnumerationQuestionGui>().GetComponentInChildren<Dropdown>().value = 2;
            Find("m_ValidateChecklistButton").onClick.Invoke();
            // With the boolean answered false and dropdown index 2, the screen reports two bad
            // scores and one marked question.
            Assert.Equal("2", gui.transform.Find("m_ResultsTexts.Sum bad scores").GetComponent<Text>().text);
            Assert.Equal("1", gui.transform.Find("m_ResultsTexts.Sum marked questions").GetComponent<Text>().text);
            // Validation locks the answers: the canvas group stops being interactable.
            Assert.False(gui.GetComponentInChildren<CanvasGroup>().interactable);
            // A configuration loaded anew from the take shows that validation saved both the
            // filled flag and the false answer.
            var saved = new ChecklistsConfiguration(take);
            Assert.True(saved.IsChecklistFilled(ChecklistType.Environmental));
            Assert.False(((BooleanQuestion)saved.GetChecklist(ChecklistType.Environmental).Components[0].Components[1]).Answer);

            // Edit undoes the lock: the group is interactable again, the validate button is shown
            // and the results are hidden.
            Find("m_EditButton").onClick.Invoke();
            Assert.True(gui.GetComponentInChildren<CanvasGroup>().interactable);
            Assert.True(Find("m_ValidateChecklistButton").gameObject.activeInHierarchy);
            Assert.False(gui.transform.Find("m_ResultsContainer").gameObject.activeSelf);
        }

        [Fact]
        public void ChecklistsLoadScoreSaveAndReload()
        {
            LoadScene();
            var storage = AbstractTakeStorage.Instance;
            var take = storage.InsertTakeCurrentProject("Take", DateTime.Now, string.Empty);

            var configuration = new ChecklistsConfiguration(take);
            // Constructing the configuration alone writes the checklists file for a new take.
            Assert.True(File.Exists(take.TakeFile(storage.GetChecklistsFilename(take.ID))));
            Assert.True(configuration.IsChecklistSet(ChecklistType.Cognitive));
            var environmental = configuration.GetChecklist(ChecklistType.Environmental);
            // Good, average, bad, marked bad: the label question is not evaluated.
            Assert.Equal(new[] { 3, 0, 0, 0 }, environmental.MentalScoreSums);

            var questions = environmental.Components[0].Components;
            ((BooleanQuestion)questions[1]).Answer = false;
            ((EnumerationQuestion)questions[2]).Answer = 1;
            ((ValueQuestion)questions[3]).Answer = 35f;
            // After answering false, index 1 and 35, the sums move from three good to none good,
            // one average, two bad and one marked bad, and the checklist scores Bad.
            Assert.Equal(new[] { 0, 1, 2, 1 }, environmental.MentalScoreSums);
            Assert.Equal(MentalScore.Bad, environmental.MentalScore);
            configuration.SetChecklistFilled(ChecklistType.Environmental, true);
            configuration.SaveChecklists(take);

            var reloaded = new ChecklistsConfiguration(take);
            Assert.True(reloaded.IsChecklistFilled(ChecklistType.Environmental));
            // Only the flag that was set survives the reload; Cognitive was never marked filled.
            Assert.False(reloaded.IsChecklistFilled(ChecklistType.Cognitive));
            Assert.Equal(new[] { 0, 1, 2, 1 }, reloaded.GetChecklist(ChecklistType.Environmental).MentalScoreSums);
            Assert.Equal(35f, ((ValueQuestion)reloaded.GetChecklist(ChecklistType.Environmental).Components[0].Components[3]).Answer);
        }

        [Fact]
        public void DefaultAnswersScoreAsTheyRead()
        {
            var boolean = new BooleanQuestionSerializable { Flags = 1, DefaultAnswer = false }.LoadChecklistComponent();
            // A default of false with Flags = 1 already scores Bad before any answer is given.
            Assert.Equal(MentalScore.Bad, boolean.MentalScore);
            // A default of 0 lies in the second range.
            var value = (ValueQuestion)new ValueQuestionSerializable { Flags = 1, MinAnswer = -40, MaxAnswer = 60,
                Ranges = new[] { new FloatRangeSerializable(18, 24), new FloatRangeSerializable(-40, 60) } }.LoadChecklistComponent();
            // The first range, 18 to 24, excludes 0, so the index is 1, and that range scores Bad.
            Assert.Equal((1, MentalScore.Bad), (value.Index, value.MentalScore));
        }

        [Fact]
        public void AnswersKeepTheirChecklistWhenAnotherDefinitionIsMissing()
        {
            // Builds a data folder that holds only the cognitive definition and points the engine
            // at it before the scene loads.
            var dataPath = Path.Combine(UserFolder, "Data");
            Directory.CreateDirectory(Path.Combine(dataPath, "StreamingAssets", "Checklists"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Checklists", "CognitiveChecklist.xml"), Path.Combine(dataPath, "StreamingAssets", "Checklists", "CognitiveChecklist.xml"));
            EngineHost.SetPaths(dataPath, UserFolder);
            LoadScene();
            var take = AbstractTakeStorage.Instance.InsertTakeCurrentProject("Take", DateTime.Now, string.Empty);

            var configuration = new ChecklistsConfiguration(take);
            // With its definition absent, the environmental checklist is not set, yet the
            // cognitive one still loads, takes an answer and is saved.
            Assert.False(configuration.IsChecklistSet(ChecklistType.Environmental));
            ((BooleanQuestion)configuration.GetChecklist(ChecklistType.Cognitive).Components[0].Components[1]).Answer = false;
            configuration.SetChecklistFilled(ChecklistType.Cognitive, true);
            configuration.SaveChecklists(take);

            var reloaded = new ChecklistsConfiguration(take);
            Assert.True(reloaded.IsChecklistFilled(ChecklistType.Cognitive));
            // The cognitive answer reloads intact despite the missing environmental definition.
            Assert.False(((BooleanQuestion)reloaded.GetChecklist(ChecklistType.Cognitive).Components[0].Components[1]).Answer);
        }
    }
}
