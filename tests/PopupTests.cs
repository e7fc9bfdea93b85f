/*
 * These tests open each popup kind through the static PopupManager, drive it by invoking the Unity
 * buttons' onClick handlers directly, and check what the callback received. A closed popup is only
 * checked after EngineHost.Step has run a frame. Each test first loads the scene and closes the
 * messages it leaves open, so the later checks on IsPopupOpened and OpenedPopupCount only count
 * popups the test opened itself.
 */
using System;
using System.Threading;
using CYTATOR.Syverio.UI.Popups;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The popups of the scene's PopupManager, opened and answered as a user does.
    /// </summary>
    public class PopupTests : EngineScene
    {
        [Fact]
        public void MessageBoxesAnswerWithTheClickedButtonAndClose()
        {
            LoadScene();
            TakeJobsTests.CloseMessages();
            bool? validated = null;
            var box = PopupManager.OpenMessageBox("Text", args => validated = args.Validated, PopupType.Warning, "Yes", "No");
            Assert.True(PopupManager.IsPopupOpened);
            Assert.Equal("Yes", box.ValidationButton.GetComponentInChildren<Text>().text);
            // Clicking only runs the handler, and the following Step lets the box finish closing
            // before IsPopupOpened is checked.
            box.ValidationButton.onClick.Invoke();
            EngineHost.Step();
            Assert.True(validated);
            Assert.False(PopupManager.IsPopupOpened);

            // A click on the background cancels.
            box = PopupManager.OpenMessageBox("Text", args => validated = args.Validated);
            // Without a cancel label the cancel button stays hidden, so the background button two
            // transforms up is the only way to cancel.
            Assert.False(box.CancelButton.gameObject.activeSelf);
            box.transform.parent.parent.GetComponent<Button>().onClick.Invoke();
            EngineHost.Step();
            Assert.False(validated);

            var answers = new bool?[3];
            for (var i = 0; i < 3; i++)
            {
                // A for loop shares one i across all iterations, so each callback needs its own
                // copy. Otherwise a callback run after the loop would write answers[3] and fail.
                var index = i;
                var complex = PopupManager.OpenComplexMessageBox("Save?", "Yes", "Cancel", "No", args => answers[index] = args.ComplexValidated ?? (bool?)null);
                Assert.Equal("No", complex.ThirdButton.GetComponentInChildren<Text>().text);
                // Iteration i clicks button i: 0 is validation, 1 is cancel and 2 is the third
                // button, which should give true, false and null.
                new[] { complex.ValidationButton, complex.CancelButton, complex.ThirdButton }[i].onClick.Invoke();
                EngineHost.Step();
            }
            Assert.Equal(new bool?[] { true, false, null }, answers);
            // All three complex boxes closed after their clicks, so none is left counted.
            Assert.Equal(0, PopupManager.OpenedPopupCount);
        }

        [Fact]
        public void InputDialogAndColorPickerReturnWhatWasChosen()
        {
            LoadScene();
            TakeJobsTests.CloseMessages();
            string input = null;
            // A cancel would store "cancelled", so reading back "Typed" shows the dialog validated
            // and passed on the edited text.
            var dialog = PopupManager.OpenInputDialog("Name", "Default", args => input = args.Validated ? args.Input : "cancelled");
            Assert.Equal("Default", dialog.Input.text);
            dialog.Input.text = "Typed";
            dialog.ValidationButton.onClick.Invoke();
            // No Step is taken before this check, so the callback has to run inside the click
            // itself.
            Assert.Equal("Typed", input);

            Color? picked = null;
            var picker = PopupManager.OpenColorPicker(args => picked = args.Color, null, "Cancel");
            var swatch = picker.Colors.GetChild(1);
            // The swatch's Image colour is set before its click, so the picker takes the chosen
            // colour from the swatch as it is at click time.
            swatch.GetComponent<Image>().color = Color.red;
            swatch.GetComponent<Button>().onClick.Invoke();
            picker.ValidationButton.onClick.Invoke();
            Assert.Equal(Color.red, picked);
            EngineHost.Step();
            Assert.False(PopupManager.IsPopupOpened);
        }

        [Fact]
        public void LoadingDialogClosesWhenItsWorkEndsAndShowsTheCloseError()
        {
            LoadScene();
            TakeJobsTests.CloseMessages();
            var worked = 0;
            var closed = false;
            // The work sleeps and then records its thread id, so a non-zero value shows it ran.
            // The third callback records that the dialog closed.
            PopupManager.OpenLoadingDialog(() => { Thread.Sleep(50); worked = Thread.CurrentThread.ManagedThreadId; }, null, () => closed = true);
            // Frames are pumped for at most 100 rounds of 5 ms, and pumping stops as soon as no
            // popup is open.
            for (var i = 0; i < 100 && PopupManager.IsPopupOpened; i++)
            {
                Thread.Sleep(5);
                EngineHost.Step();
            }
            Assert.True(closed);
            Assert.NotEqual(0, worked);
            // The work ran on a thread other than the test's own.
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, worked);
            Assert.False(PopupManager.IsPopupOpened);

            var errors = EngineHost.ErrorCount;
            // This time the close callback throws, which should replace the loading dialog with an
            // error message box.
            PopupManager.OpenLoadingDialog(() => { }, "Loading", () => throw new InvalidOperationException("broken"));
            // The wait ends when the count changes or a MessageBox exists, whichever comes first,
            // or after 100 rounds.
            for (var i = 0; i < 100 && PopupManager.OpenedPopupCount == 1 && !UnityEngine.Object.FindObjectOfType<MessageBox>(); i++)
            {
                Thread.Sleep(5);
                EngineHost.Step();
            }
            EngineHost.Step();
            var box = UnityEngine.Object.FindObjectOfType<MessageBox>();
            // A count of 1 here means the loading dialog is gone and the error box is the only
            // popup left.
            Assert.Equal(1, PopupManager.OpenedPopupCount);
            Assert.StartsWith("A loading error occurred", box.Text.text);
            // The thrown exception is logged as exactly one error.
            Assert.Equal(errors + 1, EngineHost.ErrorCount);
        }

        [Fact]
        public void ProgressDialogFollowsItsHandlerAndCustomPopupsOpenAndClose()
        {
            LoadScene();
            TakeJobsTests.CloseMessages();
            // With a total of 4, progress of 3 gives 3 / 4 = 75 %, shown as the text "75 %" and a
            // fill of 0.75.
            var handler = new ProgressHandler(4f, popupMessage: "Deleting");
            handler.IncreaseProgress(3f);
            EngineHost.Step();
            Assert.Equal("75 %", handler.ProgressDialog.ProgressText.text);
            Assert.Equal(0.75f, handler.ProgressDialog.LoadingBar.fillAmount);
            handler.IncreaseProgress(1f);
            // Reaching the total of 4 clears the handler's dialog reference at once, but the popup
            // is only gone after the next Step.
            Assert.Null(handler.ProgressDialog);
            EngineHost.Step();
            Assert.False(PopupManager.IsPopupOpened);

            var validated = false;
            var custom = PopupManager.OpenCustomInteractablePopup(Placeholders.Prefab<InteractablePopupWindow>(), args => validated = args.Validated);
            var notInteractable = PopupManager.OpenCustomNotInteractablePopup(Placeholders.Prefab<NotInteractablePopupWindow>());
            Assert.Equal(2, PopupManager.OpenedPopupCount);
            custom.ValidationButton.onClick.Invoke();
            // The non-interactable popup has no button to click, so it is closed through Close.
            notInteractable.Close();
            EngineHost.Step();
            Assert.True(validated);
            Assert.False(PopupManager.IsPopupOpened);
        }
    }
}
