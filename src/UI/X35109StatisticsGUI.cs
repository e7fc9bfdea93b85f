/*
 * Lists the X35109 assessment of the opened take as one pooled tile per range of each X35109
 * label, laid out in a scroll view. Each range is rescored before its tile is filled.
 * ResetStatistics returns tiles to the pool, and DestroyStatistics removes the content's children.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    public class X35109StatisticsGUI : AbstractManualHandlingStatisticsGUI
    {
        #region Properties
        [SerializeField]
        private X35109StatisticsItem m_ItemPrefab;
        [SerializeField]
        private ScrollRect m_X35109View;

        private InstantiableObjectPool<X35109StatisticsItem> m_ItemPool;
        #endregion

        #region Unity Methods
        private void Awake()
        {
            m_ItemPool = new InstantiableObjectPool<X35109StatisticsItem>(m_ItemPrefab, transform, 5);
        }
        #endregion

        #region Methods
        public override void RefreshStatistics()
        {
            base.RefreshStatistics();

            var rangeConfiguration = TakeManager.Instance.OpenedTake.RangeConfiguration;
            // Flattens the ranges of all X35109 labels in label order; the foreach then casts each
            // range to X35109Range.
            var x35109Ranges = rangeConfiguration.Labels.Where(label => label.Assessment == Ergo.Assessment.X35109).SelectMany(label => label.Ranges);
            foreach (X35109Range x35109Range in x35109Ranges)
            {
                // Scored before it is read, as its tile scores it only once it starts.
                x35109Range.UpdateScore();
                // Tiles are taken from the pool under the scroll content in range order.
                var statisticsItem = m_ItemPool.GetObject(m_X35109View.content);
                statisticsItem.SetUp(x35109Range);
            }

            m_ItemPool.Clean();
        }

        public override void ResetStatistics()
        {
            // Runs backwards because returning or destroying a child may shift the indices of the
            // children after it.
            for (var i = m_X35109View.content.childCount - 1; i >= 0 ; --i)
            {
                var child = m_X35109View.content.GetChild(i);
                if (child.TryGetComponent(out X35109StatisticsItem x35109StatisticsItem))
                {
                    m_ItemPool.AddObject(x35109StatisticsItem);
                }
                else
                {
                    child.DestroyGameObject();
                }
            }
        }

        protected override void DestroyStatistics()
        {
            m_X35109View.content.DestroyChildren();
        }
        #endregion
    }
}
