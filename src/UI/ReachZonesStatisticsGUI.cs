/*
 * Shows left- and right-hand reach-zone exposure as one stamp per ErgonomicsCriticality level.
 * Start tints each stamp with the score color of its level. UpdateView refreshes every stamp with
 * the hand's exposure for that level. Both arrays are indexed by the enum's int values, so those
 * values must run from zero to one less than the number of levels.
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    using Statistics;

    public class ReachZonesStatisticsGUI : CustomStatisticsGUI<ReachZonesStatisticResult>
    {
        /// <summary>
        /// Sized to the number of criticality levels; one entry per level, in enum order.
        /// </summary>
        [SerializeField]
        [EnumArray(typeof(ErgonomicsCriticality))]
        StatisticStampGui[] m_LeftHandExpositionsStamps = new StatisticStampGui[EnumExtension.Count<ErgonomicsCriticality>()];

        [SerializeField]
        [EnumArray(typeof(ErgonomicsCriticality))]
        StatisticStampGui[] m_RightHandExpositionsStamps = new StatisticStampGui[EnumExtension.Count<ErgonomicsCriticality>()];

        void Start()
        {
            foreach (int value in System.Enum.GetValues(typeof(ErgonomicsCriticality)))
            {
                // Both hands share the same color for a given level, taken from ScoresColors at
                // the level's int value.
                m_LeftHandExpositionsStamps[value].Color = SyverioColor.ScoresColors[value];
                m_RightHandExpositionsStamps[value].Color = SyverioColor.ScoresColors[value];
            }
        }

        protected override void UpdateView(ReachZonesStatisticResult statisticsResult)
        {
            // Every level is refreshed on each update, including levels whose exposure does not
            // change.
            foreach (ErgonomicsCriticality criticality in System.Enum.GetValues(typeof(ErgonomicsCriticality)))
            {
                m_LeftHandExpositionsStamps[(int)criticality].RefreshValue(statisticsResult.GetLeftHandExposition(criticality));
                m_RightHandExpositionsStamps[(int)criticality].RefreshValue(statisticsResult.GetRightHandExposition(criticality));
            }
        }
    }
}
