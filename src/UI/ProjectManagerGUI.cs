/*
 * Keeps a scrollable list of project toggles in step with AbstractTakeStorage and lets the user
 * create, rename and delete projects through popups. On enable it builds one row per stored
 * project, selects the current project or else the first row, and subscribes to storage events for
 * insertion, deletion and current-project changes. On disable it unsubscribes and destroys the
 * rows, so the list is rebuilt each time it is shown. The selection is the active toggle of this
 * object's ToggleGroup, and selecting a row raises OnProjectItemSelected. Deletion runs as a
 * coroutine that erases the project's takes across frames before deleting the project itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Storage;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(ToggleGroup))]
    public class ProjectManagerGUI : MonoBehaviour
    {
        #region Events
        /// <summary>
        /// Raised with the project whose row toggle turns on, whether the user or the code selected
        /// it.
        /// </summary>
        public event Action<IProject> OnProjectItemSelected;
        /// <summary>
        /// Raised when a deletion leaves the list with no rows.
        /// </summary>
        public event Action OnProjectListCleared;
        #endregion

        #region Properties
        [SerializeField]
        private ScrollRect m_ProjectsScrollRect;

        [SerializeField]
        private Button m_CreateButton;

        [SerializeField]
        private Button m_RenameButton;

        [SerializeField]
        private Button m_DeleteButton;

        [SerializeField]
        private GameObject m_ProjectItemPrefab;

        #endregion

        #region Accessors
        public ToggleGroup ToggleGroup => GetComponent<ToggleGroup>();
        public ProjectItem SelectedProjectItem
        {
            get
            {
                // Null when no row is on; the rename and delete popups check for this before
                // acting.
                Toggle activeToggle = ToggleGroup.GetActive();
                return activeToggle != null ? activeToggle.GetComponent<ProjectItem>() : null;
            }
        }
        public IEnumerable<ProjectItem> ProjectItems
        {
            get
            {
                foreach (Transform child in m_ProjectsScrollRect.content)
                {
                    // Yields GetComponent for every content child, so a child without a
                    // ProjectItem yields null.
                    yield return child.GetComponent<ProjectItem>();
                }
            }
        }

        /// <summary>
        /// Counts every content child, including any destroyed during this frame, because Destroy
        /// takes effect only later.
        /// </summary>
        public int ProjectItemCount => m_ProjectsScrollRect.content.childCount;
        #endregion

        #region Unity Methods
        private void OnEnable()
        {
            // Without storage, no rows are built and no events are subscribed.
            if (AbstractTakeStorage.Exists)
            {
                AbstractTakeStorage takeStorage = AbstractTakeStorage.Instance;
                int currentProjectId = takeStorage.GetCurrentProjectId();

                foreach (IProject project in takeStorage.GetProjects())
                {
                    ProjectItem projectItem = InstantiateItem(project);
                    // Matching by ID selects the row of the storage's current project.
                    if (project.ID == currentProjectId)
                    {
                        SelectProjectItem(projectItem);
                    }
                }

                // If no stored project matched the current ID, the first row is selected instead;
                // with no rows, nothing is selected.
                if (SelectedProjectItem == null)
                {
                    SelectFirstProject();
                }

                // Removed again in OnDisable, so rows react to storage only while this object is
                // enabled.
                takeStorage.OnCurrentProjectChanged += UpdateSelectedProjectItem;
                takeStorage.OnProjectInserted += InsertProject;
                takeStorage.OnProjectDeleted += DestroyProjectItem;
            }
        }

        private void Start()
        {
            // Button listeners are added once in Start, whereas storage events follow each enable
            // and disable.
            m_CreateButton.onClick.AddListener(OpenCreateProjectPopup);
            m_RenameButton.onClick.AddListener(OpenRenameProjectPopup);
            m_DeleteButton.onClick.AddListener(OpenDeleteProjectPopup);
        }

        private void OnDisable()
        {
            if (AbstractTakeStorage.Exists)
            {
                AbstractTakeStorage takeStorage = AbstractTakeStorage.Instance;
                takeStorage.OnCurrentProjectChanged -= UpdateSelectedProjectItem;
                takeStorage.OnProjectInserted -= InsertProject;
                takeStorage.OnProjectDeleted -= DestroyProjectItem;

                foreach (ProjectItem projectItem in ProjectItems)
                {
                    // Destroy is deferred to the end of the frame, so destroying children while
                    // iterating them skips none.
                    Destroy(projectItem.gameObject);
                }
            }
        }
        #endregion

        #region Methods

        private void SelectProjectItem(ProjectItem projectItem)
        {
            projectItem.Toggle.SetOnInGroup();
        }

        //Instantiate project item and add it to ScrollRect content
        private ProjectItem InstantiateItem(IProject project)
        {
            GameObject projectItemObject = Instantiate(m_ProjectItemPrefab, m_ProjectsScrollRect.content, false);
            ProjectItem projectItem = projectItemObject.GetAddComponent<ProjectItem>();
            projectItem.Initialize(project);
            // Joining the group makes selection exclusive among the rows.
            projectItem.Toggle.group = ToggleGroup;

            //Perform select project
            projectItem.Toggle.onValueChanged.AddListener((bool activated) =>
            {
                // Only activation raises the event, so switching rows raises it once, for the new
                // row and not for the one turned off.
                if (activated)
                {
                    OnProjectItemSelected?.Invoke(projectItem.Project);
                }
            });

            // The row is activated only after it has been initialised and wired.
            projectItemObject.SetActive(true);
            return projectItem;
        }

        private IProject CreateNewProject(string projectName, string comment = "")
        {
            // No row is made here; a row appears only if storage raises OnProjectInserted or
            // OnCurrentProjectChanged.
            return AbstractTakeStorage.Instance.InsertProject(projectName, comment);
        }

        private void RenameCurrentProject(string newProjectName)
        {
            // ProjectItem.UpdateName also writes the new name to the project.
            SelectedProjectItem.UpdateName(newProjectName);
        }

        private IEnumerator DeleteProject(ProjectItem projectItem)
        {
            // The takes are copied into a list first so that deleting them cannot disturb the
            // enumeration, and the count sizes the progress handler.
            List<ITake> takes = AbstractTakeStorage.Instance.ProjectTakes(projectItem.Project.ID).ToList();
            var handler = new ProgressHandler(takes.Count);

            // Yielding lets the frame finish and render once before any deletion starts.
            yield return new WaitForEndOfFrame();

            //Delete takes before project itself
            foreach (ITake take in takes)
            {
                take.Delete();
                // A frame is yielded only when IncreaseProgress returns true, so not every take
                // costs a frame.
                if (handler.IncreaseProgress(1))
                    yield return new WaitForEndOfFrame();
            }

            //Delete project
            projectItem.Delete();
            handler?.Dispose();
            yield return new WaitForEndOfFrame();
            // The frame waited above lets any Destroy issued for the deleted row take effect, so
            // the selection and the count below no longer see it.
            SelectFirstProject();

            if (ProjectItemCount == 0)
            {
                OnProjectListCleared?.Invoke();
            }
        }
        #endregion

        #region UI Helpers
        //Select first item of Project Content list
        private void SelectFirstProject()
        {
            //Select first project
            if (ProjectItemCount > 0)
            {
                // First() is the first child of the content, which is the top row.
                SelectProjectItem(ProjectItems.First());
            }
        }

        private void OpenCreateProjectPopup()
        {
            PopupManager.OpenInputDialog(I18n.Tr("Project name"), I18n.Tr("New project"), (popup) =>
            {
                if (popup.Validated)
                {
                    // A blank name raises a warning instead of creating a project; a cancelled
                    // dialog does nothing.
                    if (ProjectItem.CheckProjectName(popup.Input))
                    {
                        CreateNewProject(popup.Input);
                    }
                    else
                    {
                        PopupManager.OpenMessageBox(I18n.Tr("The project name can't be empty."), null, PopupType.Warning);
                    }
                }
            }, I18n.Tr("Create"));
        }

        private void OpenRenameProjectPopup()
        {
            if (SelectedProjectItem == null)
                return;

            // The dialog is prefilled with the current name.
            PopupManager.OpenInputDialog(I18n.Tr("Project name"), SelectedProjectItem.Project.Name, (popup) =>
            {
                if (popup.Validated)
                {
                    if (ProjectItem.CheckProjectName(popup.Input))
                    {
                        RenameCurrentProject(popup.Input);
                    }
                    else
                    {
                        PopupManager.OpenMessageBox(I18n.Tr("The project name can't be empty."), null, PopupType.Warning);
                    }
                }
            }, I18n.Tr("Rename"));
        }

        private void OpenDeleteProjectPopup()
        {
            if (SelectedProjectItem == null)
                return;

            PopupManager.OpenMessageBox(I18n.Tr("Do you really want to remove the project \"{0}\" ? " +
                "This will also ERASE related takes from memory (irreversible).", SelectedProjectItem.Project.Name), (popup) =>
                {
                    if (popup.Validated)
                    {
                        // SelectedProjectItem is read when Yes is pressed, so it is whichever row
                        // is selected at that moment.
                        StartCoroutine(DeleteProject(SelectedProjectItem));
                    }
                }, PopupType.Warning, I18n.Tr("Yes"), I18n.Tr("No"));
        }
        #endregion

        #region Update Callbacks

        private void DestroyProjectItem(IProject project)
        {
            foreach (ProjectItem projectItem in ProjectItems)
            {
                // Matches by reference, unlike the ID matches elsewhere, and stops at the first
                // matching row.
                if (projectItem.Project == project)
                {
                    Destroy(projectItem.gameObject);
                    return;
                }
            }
        }

        private void UpdateSelectedProjectItem(int projectId)
        {
            // Returning when the row is already selected avoids toggling it again and raising
            // OnProjectItemSelected a second time.
            if (SelectedProjectItem != null && SelectedProjectItem.Project.ID == projectId)
            {
                return;
            }

            foreach (ProjectItem item in ProjectItems)
            {
                if (item.Project.ID == projectId)
                {
                    SelectProjectItem(item);
                    return;
                }
            }

            //If reached this line, it's a new project
            var takeStorage = AbstractTakeStorage.Instance;
            // When no row has the ID, one is built from storage and selected, which covers a
            // current-project change that arrives before its insertion event.
            ProjectItem projectItem = InstantiateItem(takeStorage.GetProject(projectId));
            SelectProjectItem(projectItem);
        }

        private void InsertProject(IProject project)
        {
            // Skips projects that already have a row with the same ID, such as one added by
            // UpdateSelectedProjectItem, so no project gets two rows.
            if (ProjectItems.Count((ProjectItem projectItem) => projectItem.Project.ID == project.ID) == 0)
            {
                InstantiateItem(project);
            }
        }
        #endregion
    }
}
