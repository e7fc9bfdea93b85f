/*
 * Checks the licence flow when no usable licence exists: LicenseManager stays unchecked, no
 * feature or rapid assessment is granted, and message boxes tell the user why. ClickLicenceButton
 * subscribes to OnLicenceChecked, presses the LicenseManagerGui button and unsubscribes in a
 * finally block, so it counts only the raises during the click and the handler never outlives the
 * call. LastPopup looks among the popups under PopupManager and returns the last one of the type,
 * or null when none is open.
 */
using System;
using System.IO;
using CYTATOR.Syverio;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Guard;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LicenceTests : EngineScene
    {
        /// <summary>
        /// Runs the check as the licence button does; returns how often OnLicenceChecked was raised.
        /// </summary>
        private static int ClickLicenceButton()
        {
            var raised = 0;
            Action onChecked = () => raised++;
            LicenseManager.OnLicenceChecked += onChecked;
            try
            {
                UnityEngine.Object.FindObjectOfType<LicenseManagerGui>().GetComponent<Button>().onClick.Invoke();
            }
            finally
            {
                LicenseManager.OnLicenceChecked -= onChecked;
            }
            EngineHost.Step();
            return raised;
        }

        private static T LastPopup<T>() where T : PopupWindow
        {
            var popups = PopupManager.Instance.GetComponentsInChildren<T>();
            // ^1 is the last element; the length check keeps an empty result from throwing.
            return popups.Length == 0 ? null : popups[^1];
        }

        [Fact]
        public void WithoutLicenceFileButtonGrantsNothingAndRegistrationReportsUnreadableOsKey()
        {
            LoadScene();
            // The start warns as the button does.
            Assert.Equal($"No licence file was found at {LicenseManager.LicenseFilePath}.", LastPopup<MessageBox>().Text.text);
            TakeJobsTests.CloseMessages();
            // The dropdown is created after startup; with nothing licensed it lists only None.
            var dropdown = new GameObject("Assessments").AddComponent<RapidAssessmentsDropdown>().GetComponent<Dropdown>();

            // The event is raised once even though the check fails.
            Assert.Equal(1, ClickLicenceButton());

            Assert.False(LicenseManager.Checked);
            Assert.Empty(ErgoController.AvailableRapidAssessments);
            Assert.Equal(RapidAssessment.None, ErgoController.Instance.AssessmentType);
            Assert.Equal(new[] { RapidAssessment.None.GetTranslation() }, dropdown.options.ConvertAll(o => o.text));
            var warning = LastPopup<MessageBox>();
            Assert.Equal($"No licence file was found at {LicenseManager.LicenseFilePath}.", warning.Text.text);

            // Reading the warning offers registration.
            warning.ValidationButton.onClick.Invoke();
            EngineHost.Step();
            var registration = LastPopup<UserInformationPopup>();
            // The registration file defaults to the desktop; the test redirects it to its own user
            // folder.
            Assert.Equal(Path.Combine(UserSession.DesktopPath, UserInformationPopup.DEFAULT_FILE_NAME), registration.FileNameInputField.text);
            var file = Path.Combine(UserFolder, "registration.info");
            registration.NameInputField.text = "Doe";
            registration.FirstnameInputField.text = "Jane";
            registration.EmailInputField.text = "jane@example.com";
            registration.FileNameInputField.text = file;
            registration.ValidationButton.onClick.Invoke();
            EngineHost.Step();

            // The OS key lives in Windows' registry: elsewhere no file is written and an error says so.
            Assert.Null(LastPopup<UserInformationPopup>());
            Assert.Equal(OperatingSystem.IsWindows(), File.Exists(file));
            if (!OperatingSystem.IsWindows())
                Assert.StartsWith("The registration file could not be written", LastPopup<MessageBox>().Text.text);
            else
                Assert.Equal("jane@example.com", UserInformation.Deserialize(file).Email);
            Assert.False(LicenseManager.Checked);
        }

        [Fact]
        public void LicenceFileThatCannotBeValidatedGrantsNothing()
        {
            LoadScene();
            Directory.CreateDirectory(UserFolder);
            // A licence file that exists but cannot be validated.
            File.WriteAllText(LicenseManager.LicenseFilePath, "bm90IGEgbGljZW5jZQ==");

            Assert.Equal(1, ClickLicenceButton());

            Assert.False(LicenseManager.Checked);
            // Every value of Feature is checked, so a value added to the enum is covered as well.
            Assert.All(Enum.GetValues<LicenseManager.Feature>(), f => Assert.False(LicenseManager.IsFeatureAvailable(f)));
            Assert.Empty(ErgoController.AvailableRapidAssessments);
            Assert.StartsWith("The licence could not be read", LastPopup<MessageBox>().Text.text);
            // No registration is offered while a licence file exists.
            LastPopup<MessageBox>().ValidationButton.onClick.Invoke();
            EngineHost.Step();
            Assert.Null(LastPopup<UserInformationPopup>());
        }
    }
}
