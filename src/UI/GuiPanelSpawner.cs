/*
 * Creates a panel of m_PanelType under this transform through GuiPanelsManager. With
 * m_DestroyWhenDisabled, the panel is spawned on each enable and destroyed on disable. Otherwise
 * it is spawned once at Start and left in place.
 */
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public class GuiPanelSpawner : MonoBehaviour
	{
		[SerializeField] private GuiPanelType m_PanelType = GuiPanelType.SnapAssessment;
		[SerializeField] private bool m_ForceGeneration;
		[SerializeField] private bool m_DestroyWhenDisabled;

		protected void OnEnable ()
		{
			if (m_DestroyWhenDisabled)
			{
				SpawnPanel();
			}
		}

		private void Start ()
		{
			if (!m_DestroyWhenDisabled)
			{
				SpawnPanel();
			}
		}

		protected void OnDisable ()
		{
			if (m_DestroyWhenDisabled)
			{
				GameObject panel = GuiPanelsManager.GetPanel(m_PanelType);
				// Destroys only a panel parented to this spawner, so a panel of the same type
				// opened elsewhere survives.
				if (panel && panel.transform.parent == transform)
				{
					GuiPanelsManager.DestroyPanel(m_PanelType);
				}
			}
		}

		private void SpawnPanel ()
		{
			// Forcing replaces any open panel of this type; plain generation does nothing if one
			// is already open.
			if (m_ForceGeneration)
			{
				GuiPanelsManager.ForceGeneratePanel(m_PanelType, transform);
			}
			else
			{
				GuiPanelsManager.GeneratePanel(m_PanelType, transform);
			}
		}
	}
}
