/*
 * Keeps colours per global statistic, bone and rotation, set in the inspector, and pushes changes
 * to the drawers of graphs it gets from the GraphManager on the same GameObject. The getters only
 * read the arrays. SetColor for a single bone and rotation recolours one angulation graph and
 * stores nothing. SetColor for a rotation stores the colour and applies it to that rotation's
 * graph on every bone.
 */
using CYTATOR.Syverio.Statistics;
using UnityEngine;

namespace CYTATOR.Syverio.Graph
{
	public class GraphColors : MonoBehaviour
	{
		/// <summary>
		/// Each array is sized from its enum count and indexed by the cast enum value; serialized
		/// inspector values replace these defaults.
		/// </summary>
		[SerializeField]
		[EnumArray(typeof(StatsGlobal))]
		private Color[] m_GlobalGraphsColors = new Color[EnumExtension.Count<StatsGlobal>()];
		[SerializeField]
		[EnumArray(typeof(StatsBone))]
		private Color[] m_BoneGraphsColors = new Color[EnumExtension.Count<StatsBone>()];
		[SerializeField]
		[EnumArray(typeof(StatsRotation))]
		private Color[] m_RotationGraphsColors = new Color[EnumExtension.Count<StatsRotation>()];

		/// <summary>
		/// Runs GetComponent on each access, so SetColor(rotation) reads it once into a local
		/// before its loop.
		/// </summary>
		GraphManager GraphManager => GetComponent<GraphManager>();

		public Color GetColor(StatsGlobal global) => m_GlobalGraphsColors[(int)global];
		public Color GetColor(StatsBone bone) => m_BoneGraphsColors[(int)bone];
		public Color GetColor(StatsRotation rotation) => m_RotationGraphsColors[(int)rotation];

		public void SetColor(StatsGlobal global, Color color)
		{
			m_GlobalGraphsColors[(int)global] = color;
			GraphManager.GetGlobalGraph(global).GraphWidgetDrawer.Color = color;
		}

		public void SetColor(StatsBone bone, Color color)
		{
			m_BoneGraphsColors[(int)bone] = color;
			GraphManager.GetErgonomicsGraph(bone).GraphWidgetDrawer.Color = color;
		}
		public void SetColor(StatsBone bone, StatsRotation rotation, Color color)
		{
			GraphManager.GetAngulationGraph(bone, rotation).GraphWidgetDrawer.Color = color;
		}

		public void SetColor(StatsRotation rotation, Color color)
		{
			GraphManager graphManager = GraphManager;

			m_RotationGraphsColors[(int)rotation] = color;
			foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
			{
				graphManager.GetAngulationGraph(bone, rotation).GraphWidgetDrawer.Color = color;
			}
		}
	}
}
