using System.Collections.Generic;
using CYTATOR.Syverio.Ergo;
using UnityEngine.UI;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Holder of the user-defined MURI statistics.
    /// Holds one MURI score Gui item per user-defined TechnicalAction.
    /// </summary>
    public class MuriStatisticsGUI : CustomStatisticsGUI<MuriStatisticResult>
    {
        [SerializeField]
        private Color m_BackgroundColor = Color.white;

        [SerializeField]
        ScrollRect m_MuriScrollRect;

        [SerializeField]
        MuriActivityItem m_ActivityItemPrefab;

        private MuriActivityItem m_GlobalActivityItem;

        private readonly List<MuriActivityItem> m_ActivityItems = new List<MuriActivityItem>();

        /// <summary>
        /// Instantiates the global score GUI
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The global item is created once and kept for the component's lifetime. ClearItems
            // only removes the per-action items.
            m_GlobalActivityItem = Instantiate(m_ActivityItemPrefab, m_MuriScrollRect.content, false);
            m_GlobalActivityItem.Describe(0, "Global");
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            ClearItems();
        }

        /// <summary>
        /// Destroys each item in the holder.
        /// </summary>
        void ClearItems()
        {
            foreach (var item in m_ActivityItems)
            {
                if (item)
                {
                    Destroy(item.gameObject);
                }
            }
            m_ActivityItems.Clear();
        }

        /// <summary>
        /// Updates the global score item.
        /// </summary>
        /// <param name="result">The MURI score date to be displayed.</param>
        void UpdateGlobalItem(MuriStatisticResult result)
        {
            var subScoreExpositions = result.SubScoreExposition;
            for (var ruleIdx = 0; ruleIdx < System.Enum.GetNames(typeof(MuriScore)).Length; ruleIdx++)
            {
                for (var j = 0; j < m_GlobalActivityItem.Criterias[ruleIdx].ExpositionText.Length; j++)
                {
                    m_GlobalActivityItem.Criterias[ruleIdx].ExpositionText[j].GetComponentInParent<Image>().color = m_BackgroundColor;
                }

                m_GlobalActivityItem.Expose((MuriScore)ruleIdx, subScoreExpositions[ruleIdx]);
                // CriteriaResult is expected to be 1..3. Text slot 3 - r shows the result, e.g.
                // r=1 paints slot 2 with ScoresColors[0]; other values index out of range.
                m_GlobalActivityItem.Criterias[ruleIdx].ExpositionText[Muri.ScoreNumbers - result.CriteriaResult[ruleIdx]].GetComponentInParent<Image>().color = SyverioColor.ScoresColors[result.CriteriaResult[ruleIdx] - 1]; // Paint the displayed score according to its value
            }

            m_GlobalActivityItem.MuriScore.text = result.MeanScore.ToString();
        }

        /// <summary>
        /// Sets scores that will be displayed given the exposition for each item.
        /// </summary>
        /// <param name="statisticsResult">The overall MURI score exposition for the current capture.</param>
        protected override void UpdateView(MuriStatisticResult statisticsResult)
        {
            Dictionary<string, TechnicalAction> actions = MonoBehaviourSingleton<TakeManager>.Instance.OpenedTake.RangeConfiguration.TechnicalActions.TechnicalActionsSet;
            StatisticsController stats = MonoBehaviourSingleton<StatisticsController>.Instance;
            // ReviewRangesOnly inside the loop may raise the refresh event; unsubscribing first
            // keeps UpdateView from re-entering until it resubscribes at the end.
            stats.OnStatisticsRefreshed -= UpdateView;

            // The global item is filled before per-action reviews change the controller's reviewed
            // ranges.
            UpdateGlobalItem(statisticsResult);

            ClearItems();

            m_ActivityItems.Capacity = actions.Count;

            // split statistics for each step facing user-defined technical actions
            foreach (var ta in actions.Values)
            {
                stats.ReviewRangesOnly(ta.Ranges);
                var actionResult = (MuriStatisticResult)stats.Results;

                var item = Instantiate(m_ActivityItemPrefab, m_MuriScrollRect.content, false);

                // Numbering starts at 1 because the global item uses 0.
                item.Describe(m_ActivityItems.Count + 1, ta.Name);

                var subScoreExpositions = actionResult.SubScoreExposition;
                for (var ruleIdx = 0; ruleIdx < System.Enum.GetNames(typeof(MuriScore)).Length; ruleIdx++)
                {
                    item.Expose((MuriScore) ruleIdx, subScoreExpositions[ruleIdx]);
                    item.Criterias[ruleIdx].ExpositionText[Muri.ScoreNumbers - actionResult.CriteriaResult[ruleIdx]].GetComponentInParent<Image>().color = SyverioColor.ScoresColors[actionResult.CriteriaResult[ruleIdx] - 1]; // Paint the displayed score according to its value
                }
                
                item.MuriScore.text = actionResult.MeanScore.ToString();
                m_ActivityItems.Add(item);
            }

            // Clears the per-action range filter before resubscribing, so later refreshes cover
            // the normal reviewed period.
            stats.ClearReviewedRanges();
            stats.OnStatisticsRefreshed += UpdateView;
        }
    }
}
