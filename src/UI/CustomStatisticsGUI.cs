/*
 * Base for assessment-gated views that redraw from statistics results of type StatisticResult.
 * While enabled, it subscribes to StatisticsController refreshes and draws once immediately.
 */
using CYTATOR.Syverio.Statistics;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public abstract class CustomStatisticsGUI<StatisticResult> : AssessmentViewActivator where StatisticResult : AbstractStatisticResult
	{
		protected abstract void UpdateView (StatisticResult statisticsResult);

		protected virtual void OnEnable ()
		{
			if (StatisticsController.Exists)
			{
				StatisticsController.Instance.OnStatisticsRefreshed += UpdateView;
				UpdateView();
			}
		}

		protected virtual void OnDisable ()
		{
			if (StatisticsController.Exists)
			{
				StatisticsController.Instance.OnStatisticsRefreshed -= UpdateView;
			}
		}

		/// <summary>
		/// Reads the current Results and forwards them only when they are a StatisticResult, so
		/// null or another result type skips the redraw.
		/// </summary>
		protected void UpdateView ()
		{
			if (StatisticsController.Instance.Results is StatisticResult results)
			{
				UpdateView(results);
			}
		}
	}
}
