/*
 * Holds the raw filter flags. For each bone and each global statistic there is one GraphState per
 * indexer slot, chosen by IndexerShown or IndexerLocked. Each entry has an Ergonomics flag and a
 * per-rotation Angulation array. Every method reads or writes one cell and notifies no one.
 */
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.Graph
{
	public class GraphFilterState
	{
		/// <summary>
		/// Bone graph states : indexed by StatsBone
		/// </summary>
		public GraphState[,] BoneGraphStates { get; private set; }

		/// <summary>
		/// Global graph states : indexed by StatsGlobal
		/// </summary>
		public GraphState[,] GlobalGraphStates { get; private set; }

		public GraphFilterState()
		{
			// The second dimension has AbstractGraphFilterObserver.IndexerSize slots. GraphState
			// is a struct, so each element starts with Ergonomics false and Angulation null until
			// it is assigned.
			GlobalGraphStates = new GraphState[EnumExtension.Count<StatsGlobal>(), AbstractGraphFilterObserver.IndexerSize];
			BoneGraphStates = new GraphState[EnumExtension.Count<StatsBone>(), AbstractGraphFilterObserver.IndexerSize];

			foreach (StatsGlobal gobalStat in EnumExtension.Values<StatsGlobal>())
			{
				int bi = (int)gobalStat;
				BoneGraphStates[bi, AbstractGraphFilterObserver.IndexerShown].Ergonomics = false;
				BoneGraphStates[bi, AbstractGraphFilterObserver.IndexerLocked].Ergonomics = true;
			}

			foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
			{
				int bi = (int)bone;

				foreach (int i in AbstractGraphFilterObserver.IndexerValues)
				{
					// An array element is a variable, so setting a property on BoneGraphStates[bi,
					// i] changes the stored struct in place rather than a copy.
					BoneGraphStates[bi, i].Ergonomics = false;
					// Each bone gets a separate Angulation array per slot, so the shown and locked
					// rotation flags stay independent. Every element of a new bool[] is already
					// false.
					BoneGraphStates[bi, i].Angulation = new bool[EnumExtension.Count<StatsRotation>()];

					foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
					{
						int ri = (int)rot;

						BoneGraphStates[bi, i].Angulation[ri] = false;
					}
				}
			}
		}

		public void Lock(StatsBone bone, bool toLock = true) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerLocked].Ergonomics = toLock;
		public void Show(StatsBone bone, bool toShow = true) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerShown].Ergonomics = toShow;

		public void Show(StatsGlobal globalStat, bool toShow = true) => GlobalGraphStates[(int)globalStat, AbstractGraphFilterObserver.IndexerShown].Ergonomics = toShow;

		public bool Locked(StatsBone bone) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerLocked].Ergonomics;
		public bool Shown(StatsBone bone) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerShown].Ergonomics;
		public bool Shown(StatsGlobal globalStat) => GlobalGraphStates[(int)globalStat, AbstractGraphFilterObserver.IndexerShown].Ergonomics;


		/// <summary>
		/// Rotation accessors index Angulation by (int)rot and rely on the array the constructor
		/// allocated for that bone and slot.
		/// </summary>
		public bool RotationShown(StatsBone bone, StatsRotation rot) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerShown].Angulation[(int)rot];
		public void ShowRotation(StatsBone bone, StatsRotation rot, bool toShow = true) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerShown].Angulation[(int)rot] = toShow;

		public bool RotationLocked(StatsBone bone, StatsRotation rot) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerLocked].Angulation[(int)rot];
		public void LockRotation(StatsBone bone, StatsRotation rot, bool toLock = true) => BoneGraphStates[(int)bone, AbstractGraphFilterObserver.IndexerLocked].Angulation[(int)rot] = toLock;

		/// <summary>
		/// Copying a GraphState out of the array copies Ergonomics but shares the same Angulation
		/// array.
		/// </summary>
		public struct GraphState
		{
			public bool[] Angulation { get; set; }
			public bool Ergonomics { get; set; }
		}
	}
}
