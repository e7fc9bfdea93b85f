/*
 * Provides one shared subject that wraps a GraphFilterState and keeps registered observers in step
 * with it. Each mutating method writes the state and then calls UpdateView on every observer,
 * which read back through the query methods. Setting CurrentShown first drops the show flags of
 * bones and rotations that are not locked, then shows the new bone, which notifies.
 */
using System.Collections.Generic;
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.Graph
{
	public class GraphFilterSubject : IGraphFilterSubject
	{
		/// <summary>
		/// The constructor is private, so this instance is the only one.
		/// </summary>
		public static GraphFilterSubject Instance { get; private set; } = new GraphFilterSubject();

		List<IGraphFilterObserver> filterObservers;
		GraphFilterState state;
		StatsBone current;
		public GraphFilterState State
		{
			get => state;
			set
			{
				Instance.state = value;
				NotifyObservers();
			}
		}

		public StatsBone CurrentShown
		{
			get => current;
			set
			{
				current = value;
				CheckBonesStates();
				// Runs after CheckBonesStates so the new bone ends up shown even when it is not
				// locked.
				Show(CurrentShown, true);
			}
		}

		GraphFilterSubject()
		{
			filterObservers = new List<IGraphFilterObserver>();
			state = new GraphFilterState();
		}

		/// <summary>
		/// Duplicate registrations are ignored, and a new observer is refreshed at once so it
		/// starts in sync.
		/// </summary>
		public void AddObserver(IGraphFilterObserver observer)
		{
			if (!filterObservers.Contains(observer))
			{
				filterObservers.Add(observer);
				observer.UpdateView();
			}
		}

		public void RemoveObserver(IGraphFilterObserver observer) => filterObservers.Remove(observer);

		/// <summary>
		/// The list is enumerated with foreach, so an UpdateView must not add or remove observers
		/// during notification.
		/// </summary>
		public void NotifyObservers()
		{
			foreach (IGraphFilterObserver observer in filterObservers)
			{
				observer.UpdateView();
			}
		}

		public void Lock(StatsBone bone, bool toLock = true)
		{
			state.Lock(bone, toLock);
			NotifyObservers();
		}

		public void Show(StatsBone bone, bool toShow = true)
		{
			state.Show(bone, toShow);
			NotifyObservers();
		}

		public void Show(StatsGlobal globalStat, bool toShow = true)
		{
			state.Show(globalStat, toShow);
			NotifyObservers();
		}

		public bool Locked(StatsBone bone) => state.Locked(bone);
		public bool Shown(StatsBone bone) => state.Shown(bone);

		public bool Shown(StatsGlobal globalStat) => state.Shown(globalStat);

		/// <summary>
		/// A bone keeps its show flag only if it is locked and shown. A rotation keeps its flag
		/// only if its bone and the rotation are locked and the rotation is shown. For example,
		/// locked=false and shown=true becomes hidden. These writes skip notification; the
		/// following Show notifies once.
		/// </summary>
		private void CheckBonesStates()
		{
			foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
			{
				bool locked = Locked(bone);
				state.Show(bone, locked && Shown(bone));

				foreach (StatsRotation rot in EnumExtension.Values<StatsRotation>())
				{
					state.ShowRotation(bone, rot, locked && RotationLocked(bone, rot) && state.RotationShown(bone, rot));
				}
			}
		}

		public bool RotationShown(StatsBone bone, StatsRotation rot) => state.RotationShown(bone, rot);
		public void ShowRotation(StatsBone bone, StatsRotation rot, bool toShow = true)
		{
			state.ShowRotation(bone, rot, toShow);
			NotifyObservers();
		}

		public bool RotationLocked(StatsBone bone, StatsRotation rot) => state.RotationLocked(bone, rot);
		public void LockRotation(StatsBone bone, StatsRotation rot, bool toLock = true)
		{
			state.LockRotation(bone, rot, toLock);
			NotifyObservers();
		}
	}
}
