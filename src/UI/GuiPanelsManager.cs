/*
 * A singleton registry that keeps at most one live panel per GuiPanelType. The static methods
 * reach the scene instance through Instance. Generating instantiates the prefab at the type's
 * integer index, records it in m_Panels and raises OnPanelGenerated. Destroying raises
 * OnPanelDestroyed, destroys the panel and clears its slot. With no instance, generation returns
 * null and every type reads as closed.
 */
using CYTATOR.Syverio.Common;
using System;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public class GuiPanelsManager : MonoBehaviourSingleton<GuiPanelsManager>
	{
		[SerializeField, EnumArray(typeof(GuiPanelType))] private GameObject[] m_PanelsPrefabs = new GameObject[Enum.GetNames(typeof(GuiPanelType)).Length];

		/// <summary>
		/// Slot i holds the live panel for the panel type with integer value i, parallel to
		/// m_PanelsPrefabs; null means closed.
		/// </summary>
		private readonly GameObject[] m_Panels = new GameObject[Enum.GetNames(typeof(GuiPanelType)).Length];

		public static event Action<GuiPanelType, GameObject> OnPanelGenerated;
		public static event Action<GuiPanelType, GameObject> OnPanelDestroyed;

		public static GameObject GeneratePanel (GuiPanelType panelType, Transform parent = null)
		{
			// Returns null rather than creating a second copy of an open panel type.
			if (!Exists || PanelOpened(panelType))
			{
				return null;
			}
			GameObject panel = Instantiate(Instance.m_PanelsPrefabs[(int)panelType], parent);
			SetPanel(panelType, panel);
			OnPanelGenerated?.Invoke(panelType, panel);
			return panel;
		}

		public static GameObject ForceGeneratePanel (GuiPanelType panelType, Transform parent = null)
		{
			DestroyPanel(panelType);
			return GeneratePanel(panelType, parent);
		}

		public static GameObject GetPanel(GuiPanelType panelType)
		{
			if (!Exists)
			{
				return null;
			}
			return Instance.m_Panels[(int)panelType];
		}

		private static void SetPanel (GuiPanelType panelType, GameObject panel)
		{
			Instance.m_Panels[(int)panelType] = panel;
		}

		/// <summary>
		/// Uses UnityEngine.Object's implicit bool, so a destroyed panel still in its slot counts
		/// as closed.
		/// </summary>
		public static bool PanelOpened (GuiPanelType panelType) => GetPanel(panelType);

		public static bool DestroyPanel (GuiPanelType panelType)
		{
			GameObject panel = GetPanel(panelType);
			if (panel)
			{
				// The event fires before Destroy, so handlers receive the panel while it is still
				// alive.
				OnPanelDestroyed?.Invoke(panelType, panel);
				Destroy(panel);
				SetPanel(panelType, null);
				return true;
			}
			return false;
		}
	}
}
