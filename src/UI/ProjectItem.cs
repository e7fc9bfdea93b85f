/*
 * Toggle row for one project in a list; it holds the IProject, shows its name and passes renames
 * and deletion on to it.
 */
using CYTATOR.Syverio.Storage;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    [RequireComponent(typeof(Toggle))]
    public class ProjectItem : MonoBehaviour
    {
        #region Properties
        [SerializeField]
        private Text m_ProjectNameText;
        #endregion

        #region Accessors
        public IProject Project { get; private set; }
        public Toggle Toggle => GetComponent<Toggle>();
        #endregion

        public void Initialize(IProject project)
        {
            Project = project;
            m_ProjectNameText.text = project.Name;
            // New rows start unselected; the owning toggle group decides what is selected.
            Toggle.isOn = false;
        }

        public void UpdateName(string projectName)
        {
            // A blank name is refused and the label is set back to the stored name, so the project
            // keeps its old name.
            if (!CheckProjectName(projectName))
            {
                m_ProjectNameText.text = Project.Name;
                return;
            }

            m_ProjectNameText.text = projectName;
            Project.Name = projectName;
        }

        public void Delete()
        {
            Project.Delete();
        }

        public static bool CheckProjectName(string projectName)
        {
            // Rejects null, empty and whitespace-only names such as "   ".
            return !string.IsNullOrWhiteSpace(projectName);
        }
    }
}
