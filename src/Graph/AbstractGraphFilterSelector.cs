/*
 * Base for filter selectors that keep one header per StatsBone in a graph container. Awake has the
 * subclass allocate m_GraphHeaders. Assessment changes clear the legs filter when the assessment
 * is not REBA.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace CYTATOR.Syverio.Graph
{
    public abstract class AbstractGraphFilterSelector : AbstractGraphFilterObserver
    {
        public GraphColors GraphColors;

        /// <summary>
        /// Indexed by the integer value of StatsBone and filled by subclasses through
        /// CreateGraphHeader.
        /// </summary>
        protected AbstractGraphHeader[] m_GraphHeaders;

        [SerializeField]
        protected RectTransform m_GraphContainer = null; // contains graphs

        protected virtual void Awake()
        {
            CreateGraphStack();
        }

        protected abstract void CreateGraphStack();

        protected override void UpdateAssessment(RapidAssessment assessement)
        {
            // Remove leg filter when not reba
            if (Rapid != RapidAssessment.Reba)
            {
                // The check reads Rapid, not the argument. Observers are notified only when the
                // legs filter was actually shown or locked, which avoids a redundant refresh.
                if (subject.Locked(StatsBone.Legs) || subject.Shown(StatsBone.Legs))
                {
                    subject.State.Show(StatsBone.Legs, false);
                    subject.State.Lock(StatsBone.Legs, false);
                    subject.NotifyObservers();
                }
            }
        }

        protected abstract AbstractGraphHeader CreateGraphHeader(StatsBone bone);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected AbstractGraphHeader BoneToHeader(StatsBone bone)
        {
            // Relies on CreateGraphStack having sized the array to StatsBoneCount, with headers
            // stored at each bone's index.
            return m_GraphHeaders[(int)bone];
        }
    }
}
