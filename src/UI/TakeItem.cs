/*
 * List entry for one take. It shows the take's date and an editable name, and writes a non-blank
 * edited name back to the take. Its own button opens an overview popup, and the load button starts
 * a replay. From the overview the user can delete the take after confirmation, edit its comment,
 * or start a replay by validating. A replay is refused while recording or for a take with at most
 * one frame, and it asks about saving when an opened take has unsaved changes.
 */
namespace CYTATOR.Syverio.UI
{
    using UnityEngine.UI;
    using CYTATOR.Syverio.Storage;
    using CYTATOR.Syverio.Common;
	using CYTATOR.Syverio.Record;
    using CYTATOR.Syverio.UI.Popups;
    using UnityEngine;

	[RequireComponent(typeof(Button))]
    public class TakeItem : AbstractTakeItem
    {
        [SerializeField] Text m_DateText;
        [SerializeField] InputField m_NameInputField;
        [SerializeField] Button m_LoadButton;
        [SerializeField] TakeOverviewGUI m_TakeOverviewPrefab;

        /// <summary>
        /// Fetched on each access, and RequireComponent keeps a Button on this object.
        /// </summary>
        public Button OpenOverviewButton { get { return GetComponent<Button>(); } }

        protected override string TakeName
        {
            get { return m_NameInputField.text; }
            set { m_NameInputField.text = value; }
        }

        protected override void InitializeOverride(ITake take)
        {
            base.InitializeOverride(take);
            m_DateText.text = take.Date.ToFormatedString();
            m_NameInputField.onEndEdit.AddListener(UpdateName);

            OpenOverviewButton.onClick.AddListener(OpenOverviewPopup);
            m_LoadButton.onClick.AddListener(TryStartReplay);
        }
        void UpdateName(string name)
        {
            // Blank or whitespace-only names are rejected: the field reverts to the take's current
            // name and a warning is shown.
            if (string.IsNullOrWhiteSpace(name))
            {
                m_NameInputField.text = Take.Name;
                PopupManager.OpenMessageBox(I18n.Tr("The take name can't be empty."), null, PopupType.Warning);
            }
            else
            {
                m_NameInputField.text = name;
                Take.Name = name;
            }
        }

        void OpenOverviewPopup()
        {
            // A fresh popup is created each time, so the listeners added below belong to this
            // instance only.
            var takeOverview = PopupManager.OpenCustomInteractablePopup(m_TakeOverviewPrefab);

            takeOverview.Open(Take);

            // The overview closes first, then deletion asks for confirmation in a separate popup.
            takeOverview.DeleteButton.onClick.AddListener(() =>
            {
                PopupManager.ClosePopup(takeOverview);
                OpenDeleteConfirmationPopup();
            });

            takeOverview.EditDescriptionButton.onClick.AddListener(() =>
            {
                // Only a validated dialog updates the comment; the default width is passed through
                // to the dialog as given.
                PopupManager.OpenInputDialog(I18n.Tr("Edit capture comment."), Take.Comment, inputDialog =>
                {
                    if (inputDialog.Validated)
                    {
                        Take.Comment = inputDialog.Input;
                        takeOverview.TakeDescription.text = I18n.Tr("Comment: {0}", inputDialog.Input);
                    }
                }, null, null, InputDialog.DEFAULT_INPUT_WIDTH);
            });

            takeOverview.OnClose += (popup) =>
            {
                // Closing a validated overview goes through the same replay checks as the load
                // button.
                if ((popup as InteractablePopupWindow.InteractablePopupArgs).Validated)
                    TryStartReplay();
            };
        }

        void TryStartReplay()
        {
            var mocap = MonoBehaviourSingleton<AbstractTakeStorage>.Instance.GetMocap(Take.ID);
            var takeManager = MonoBehaviourSingleton<TakeManager>.Instance;

            if (takeManager.Recorder.Recording)
            {
                PopupManager.OpenMessageBox(I18n.Tr("Can not open a take while recording."), null, PopupType.Warning);
                return;
            }
            else if (mocap == null || mocap.FrameCount <= 1)
            {
                PopupManager.OpenMessageBox(I18n.Tr("This take is empty. Can't open it."), null, PopupType.Error);
                return;
            }
            else if (takeManager.TakeOpened && takeManager.IsDirty)
            {
                PopupManager.OpenComplexMessageBox(
                I18n.Tr("Do you want to save the take configuration ?"),
                I18n.Tr("Yes"), I18n.Tr("Cancel"), I18n.Tr("No"),
                popup =>
                {
                    // True saves and then replays, null replays without saving, and false does
                    // nothing.
                    if (popup.ComplexValidated == true)
                    {
                        takeManager.SaveTakeData();
                        StartReplay();
                    }
                    else if (popup.ComplexValidated == null)
                    {
                        StartReplay();
                    }
                }, PopupType.Question);
            }
            else
            {
                StartReplay();
            }
        }

        protected virtual void StartReplay()
        {
            // Subclasses can change how the replay starts, and the checks in TryStartReplay run
            // before it either way.
            MonoBehaviourSingleton<TakeManager>.Instance.StartReplay(Take.ID);
        }
    }
}
