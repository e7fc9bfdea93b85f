/*
 * Wires the sample scene's UI to the recording and storage singletons: a stop button ends replay,
 * and picking or inserting a project makes it the current project in storage. Start subscribes
 * only to the services that exist, and OnDestroy removes the same handlers, so the two methods
 * must stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.UI;
using CYTATOR.Syverio.Storage;

namespace CYTATOR.SyverioSample
{

	public class SyverioSampleController : MonoBehaviour
	{

		[SerializeField]

		private Button m_StopButton = null;
		

		private void Start()
		{
			if (MonoBehaviourSingleton<CYTATOR.Syverio.Record.TakeManager>.Exists)
				m_StopButton.onClick.AddListener(CYTATOR.Syverio.Record.TakeManager.Instance.StopReplay);

			// The Projects panel may already exist or may be generated later, so the code wires
			// any existing panel now and listens to OnPanelGenerated for later ones.
			GameObject projectManager = GuiPanelsManager.GetPanel(GuiPanelType.Projects);
			if (projectManager)
				SetUpProjectManagerPanel(GuiPanelType.Projects, projectManager);
			GuiPanelsManager.OnPanelGenerated += SetUpProjectManagerPanel;

			if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
				MonoBehaviourSingleton<AbstractTakeStorage>.Instance.OnProjectInserted += UpdateOpenedProject;
		}


		private void OnDestroy()
		{
			if (MonoBehaviourSingleton<CYTATOR.Syverio.Record.TakeManager>.Exists)
				m_StopButton.onClick.RemoveListener(CYTATOR.Syverio.Record.TakeManager.Instance.StopReplay);

			GameObject projectManager = GuiPanelsManager.GetPanel(GuiPanelType.Projects);
			if (projectManager)
				projectManager.GetComponent<ProjectManagerGUI>().OnProjectItemSelected -= UpdateOpenedProject;
			GuiPanelsManager.OnPanelGenerated -= SetUpProjectManagerPanel;

			if (MonoBehaviourSingleton<AbstractTakeStorage>.Exists)
				MonoBehaviourSingleton<AbstractTakeStorage>.Instance.OnProjectInserted -= UpdateOpenedProject;
		}


		/// <summary>
		/// One handler serves both a list selection and a newly inserted project, and it reads only
		/// the project's ID.
		/// </summary>
		private void UpdateOpenedProject(IProject project)
		{
			MonoBehaviourSingleton<AbstractTakeStorage>.Instance.SetCurrentProject(project.ID);
		}


		private void SetUpProjectManagerPanel(GuiPanelType panelType, GameObject generatedPanel)
		{
			// OnPanelGenerated fires for every panel type, so only Projects panels get the
			// selection handler.
			if (panelType == GuiPanelType.Projects)
				generatedPanel.GetComponent<ProjectManagerGUI>().OnProjectItemSelected += UpdateOpenedProject;
		}

	}

}
