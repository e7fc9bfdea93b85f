using CYTATOR.Syverio.Common;

namespace CYTATOR.Syverio.UI
{
    using Statistics;
    using UnityEngine.Assertions;
    using UnityEngine;

    /// <summary>
    /// Hold local statistics about current capture (distance / duration)
    /// </summary>
    public class StatisticsThumbnail : MonoBehaviour
    {
        /// <summary>
        /// The element order must follow the StampType values, since SetStamp indexes this array by
        /// (int)type.
        /// </summary>
        [ArrayAttribute(new string[] { "Distance", "Duration", "Noise", "Temperature" })]
        public HeaderStamp[] InfoStamps = new HeaderStamp[System.Enum.GetNames(typeof(StampType)).Length];

        void Start()
        {
            // Subscribing in Start and unsubscribing in OnDestroy keeps updates flowing while
            // disabled, so hidden stamps stay current.
            MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsGenerated += StepStatisticsUpdate;
        }

        private void OnEnable()
        {
            // Refreshing on every enable also covers statistics generated before Start subscribed.
            StepStatisticsUpdate();
        }

        private void OnDestroy()
        {
            if(MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsGenerated -= StepStatisticsUpdate;
            }
        }

        /// <summary>
        /// Sets current stamp value.
        /// </summary>
        /// <param name="type">The associated VauleType (i.e. distance, duration)</param>
        /// <param name="value">The targeted value.</param>
        private void SetStamp(StampType type, float value)
        {
            HeaderStamp stamp = InfoStamps[(int)type];
            // Stamps may be left unassigned; those types are skipped.
            if (stamp != null)
            {
                stamp.Value = value;
            }
        }

        /// <summary>
        /// Sets each displayed stamps on statistics update.
        /// </summary>
        private void StepStatisticsUpdate()
        {
            GlobalStatsData stats = MonoBehaviourSingleton<StatisticsController>.Instance.StatisticsData;

            SetStamp(StampType.Distance, stats.Distance);
            SetStamp(StampType.Duration, stats.Duration);
        }
    }
}
