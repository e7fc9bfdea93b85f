/*
 * Base for the manual handling statistics panels that ties their updates to the statistics
 * controller's refresh event. Enabling refreshes once and then subscribes RefreshStatistics to
 * OnStatisticsRefreshed. Disabling calls DestroyStatistics and unsubscribes, so a subclass only
 * supplies the reset, destroy and refresh bodies.
 */
using CYTATOR.Syverio.Common;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Abstract Class which manages the data for the Manual Handling view
    /// </summary>
    public abstract class AbstractManualHandlingStatisticsGUI : MonoBehaviour
    {
        public abstract void ResetStatistics();
        protected abstract void DestroyStatistics();

        private void OnEnable()
        {
            // Refresh at once so the panel is filled on enable; when no controller exists, this is
            // the only refresh it gets.
            RefreshStatistics();
            if (MonoBehaviourSingleton<Statistics.StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<Statistics.StatisticsController>.Instance.OnStatisticsRefreshed += RefreshStatistics;
            }
        }

        private void OnDisable()
        {
            DestroyStatistics();
            if (MonoBehaviourSingleton<Statistics.StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<Statistics.StatisticsController>.Instance.OnStatisticsRefreshed -= RefreshStatistics;
            }
        }

        /// <summary>
        /// Update statistics
        /// </summary>
        public virtual void RefreshStatistics()
        {
            // The default refresh only clears; overrides can load new data after this reset.
            ResetStatistics();
        }
    }
}
