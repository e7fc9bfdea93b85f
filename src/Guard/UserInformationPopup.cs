/*
 * Popup that gathers a user's name, first name, email and a target file path. Initialize runs the
 * base setup and prefills the path with a default file on the desktop. It then wires the browse
 * button to a save dialog opened on the current path's folder and file name.
 */
using System.IO;
using CYTATOR.Syverio.UI.Popups;
using CYTATOR.StandaloneFileBrowser;
using UnityEngine.UI;

namespace CYTATOR.Syverio.Guard
{
    public class UserInformationPopup : InteractablePopupWindow
    {
        public const string DEFAULT_FILE_NAME = "licenseInformation.info";

        public InputField NameInputField;
        public InputField FirstnameInputField;
        public InputField EmailInputField;
        public InputField FileNameInputField;
        public Button OpenFileBrowserButton;

        public override void Initialize(System.Action<InteractablePopupArgs>         onClose              = null,
                                        string validationButtonText                              = null,
                                        string cancelButtonText                                  = null)
        {
            base.Initialize(onClose, validationButtonText, cancelButtonText);
            FileNameInputField.text = Path.Combine(UserSession.DesktopPath, DEFAULT_FILE_NAME);

            // Each Initialize call adds one more listener to the button.
            OpenFileBrowserButton.onClick.AddListener(() =>
            {
                // A blank result, such as from a cancelled dialog, leaves the previous path in the
                // field.
                var path = FileBrowser.SaveFile(I18n.Tr("Choose file location."), Path.GetDirectoryName(FileNameInputField.text), Path.GetFileName(FileNameInputField.text), new[] { "*" });
                if (!string.IsNullOrWhiteSpace(path))
                    FileNameInputField.text = path;
            });
        }
    }
}
