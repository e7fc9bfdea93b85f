using System.Collections.Generic;

namespace CYTATOR.Syverio.UI
{
    using Ergo;
    using Statistics;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// EAWS STatistics class
    /// </summary>
    public class EawsStatisticsGUI : CustomStatisticsGUI<EawsStatisticResult>
    {
        /// <summary>
        /// One slot per BasicEawsPosture value, indexed by the enum's integer value, so the enum
        /// values must run 0..Count-1.
        /// </summary>
        readonly EawsBasicPoseItem[] m_Items = new EawsBasicPoseItem[EnumExtension.Count<BasicEawsPosture>()];

        /// <summary>
        /// Sets a pose item prefab.
        /// </summary>
        public EawsBasicPoseItem PoseItemPrefab;

        /// <summary>
        /// Holds the scrolling area.
        /// </summary>
        public ScrollRect EawsScrollRect;

        /// <summary>
        /// Instantiates pose items.
        /// </summary>
        protected override void OnEnable()
        {
            // Items are rebuilt on each enable because OnDisable destroys them.
            for (var i = 0; i < m_Items.Length; ++i)
            {
                m_Items[i] = Instantiate(PoseItemPrefab, EawsScrollRect.content, false);
                m_Items[i].Initialize((BasicEawsPosture)i);
            }

            // Items are created before the base call, so they already exist when it triggers a
            // first UpdateView.
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            foreach (var o in m_Items)
            {
                // Unity's null check skips items already destroyed, for example during scene
                // teardown.
                if (o)
                {
                    Destroy(o.gameObject);
                }
            }
        }

        /// <summary>
        /// Updates items on selection.
        /// </summary>
        /// <param name="statisticsResult">The statistics of each pose to display.</param>
        protected override void UpdateView(EawsStatisticResult statisticsResult)
        {
            // The sort runs on a copy so the result's own collection keeps its order.
            var stats = new List<BasicEawsPostureData>(statisticsResult.EawsPostureStats);
            stats.Sort((s1, s2) => s1.BasicPosturePercent.CompareTo(s2.BasicPosturePercent));

            foreach (var item in stats)
            {
                m_Items[(int)item.Posture].UpdateStatistics(item);
                // The list is walked in ascending percentage order and each item moves to the top,
                // so the highest percentage ends up first.
                m_Items[(int)item.Posture].transform.SetAsFirstSibling();
            }
        }
    }
}
