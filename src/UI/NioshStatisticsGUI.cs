/*
 * Shows the NIOSH lifting assessment of the opened take. Every range on a NIOSH label is rescored,
 * NioshMultiTask.ComputeScore combines them, and each range gets a pooled tile placed in the
 * container for the criticality of its short-term lifting index. The composed, highest and mean
 * lifting indices go to text fields, and the wide composed figure is tinted with its criticality
 * colour. ResetStatistics gives tiles back to the pool, while DestroyStatistics removes container
 * children outright. The pool is built in Awake, so Awake must run before any refresh or reset.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Labeling;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using static CYTATOR.Syverio.Ergo.NioshMultiTask;

namespace CYTATOR.Syverio.UI
{
    public class NioshStatisticsGUI : AbstractManualHandlingStatisticsGUI
    {
        #region Properties
        /// <summary>
        /// Indexed by the integer value of ErgonomicsCriticality, so it needs one colour for each
        /// criticality value that GetCriticality can return.
        /// </summary>
        [SerializeField, EnumArray(typeof(ErgonomicsCriticality))]
        private Color[] m_LiftingIndexColors;

        /// <summary>
        /// Parallel to the colours, with one parent per criticality, so tiles end up grouped by how
        /// critical their lifting index is.
        /// </summary>
        [SerializeField, EnumArray(typeof(ErgonomicsCriticality))]
        private Transform[] m_LiftingIndexContainers;

        [SerializeField]
        private Text m_ComposedLiftingIndexText;
        [SerializeField]
        private Text m_ComposedLiftingIndexTextWide;
        [SerializeField]
        private Text m_HighestLiftingIndexText;
        [SerializeField]
        private Text m_MeanLiftingIndexText;

        [SerializeField]
        private NioshStatisticsItem m_ItemPrefab;

        /// <summary>
        /// Tiles are taken from this pool and handed back to it instead of being created on each
        /// refresh; it is built from m_ItemPrefab under this transform.
        /// </summary>
        private InstantiableObjectPool<NioshStatisticsItem> m_ItemPool;
        #endregion

        #region Unity Methods
        private void Awake()
        {
            m_ItemPool = new InstantiableObjectPool<NioshStatisticsItem>(m_ItemPrefab, transform, 5);
        }
        #endregion

        #region Methods
        public override void RefreshStatistics()
        {
            base.RefreshStatistics();
            TakeManager takeManager = TakeManager.Instance;
            // Each lift is scored before it is read, as its tile scores it only once it starts.
            foreach (LabelLine label in takeManager.OpenedTake.RangeConfiguration.Labels.FindAll(label => label.Assessment == Assessment.Niosh))
            {
                // Every range on a NIOSH label is cast to NioshRange, so a range of another type
                // on such a label throws InvalidCastException here.
                label.Ranges.ForEach(range => ((NioshRange)range).UpdateScore());
            }
            // The combined score is read only after each range has been updated above.
            Score nioshScore = NioshMultiTask.ComputeScore(takeManager.OpenedTake.RangeConfiguration);

            foreach (NioshRange nioshRange in nioshScore.NioshRanges)
            {
                AddNioshItem(nioshRange);
            }

            // F2 gives two decimals, so a CLI of 1.234 shows as "1.23".
            m_ComposedLiftingIndexTextWide.text = nioshScore.CLI.ToString("F2");
            m_ComposedLiftingIndexTextWide.color = GetLiftingIndexColor(nioshScore.CLI);

            m_ComposedLiftingIndexText.text = nioshScore.CLI.ToString("F2");
            m_HighestLiftingIndexText.text = nioshScore.HighestLiftingIndex.ToString("F2");
            m_MeanLiftingIndexText.text = nioshScore.MeanLiftingIndex.ToString("F2");

            m_ItemPool.Clean();
        }

        public override void ResetStatistics()
        {
            foreach (Transform container in m_LiftingIndexContainers)
            {
                // Walks backwards because returning a child to the pool or destroying it may
                // change the indices of the children after it.
                for (int i = container.childCount - 1; i >= 0; --i)
                {
                    RemoveNioshItem(container.GetChild(i));
                }
            }
        }

        protected override void DestroyStatistics()
        {
            foreach (Transform container in m_LiftingIndexContainers)
            {
                container.DestroyChildren();
            }
        }

        private void AddNioshItem(NioshRange nioshRange)
        {
            Transform liftingIndexContainer = GetLiftingIndexContainer(nioshRange.NioshEvaluation.STLI);
            Color liftingIndexColor = GetLiftingIndexColor(nioshRange.NioshEvaluation.STLI);
            // Only the tile background gets this 20% opacity tint; the wide CLI text keeps the
            // full colour.
            liftingIndexColor.a = 0.2f;

            // GetObject places the tile under the container for its criticality, so a range whose
            // score changes lands in a different container on the next refresh.
            NioshStatisticsItem statisticsItem = m_ItemPool.GetObject(liftingIndexContainer);
            statisticsItem.SetUp(nioshRange, liftingIndexColor);
        }

        private void RemoveNioshItem(Transform itemTransform)
        {
            // Children that are tiles go back to the pool for reuse; anything else found in a
            // container is destroyed.
            if (itemTransform.TryGetComponent(out NioshStatisticsItem nioshStatisticsItem))
            {
                m_ItemPool.AddObject(nioshStatisticsItem);
            }
            else
            {
                itemTransform.DestroyGameObject();
            }
        }

        private Color GetLiftingIndexColor(float liftingIndex)
        {
            // The criticality's integer value picks the colour; an array shorter than the enum
            // would throw IndexOutOfRangeException.
            return m_LiftingIndexColors[(int)NioshEvaluation.GetCriticality(liftingIndex)];
        }

        private Transform GetLiftingIndexContainer(float li)
        {
            return m_LiftingIndexContainers[(int)NioshEvaluation.GetCriticality(li)];
        }
        #endregion
    }
}
