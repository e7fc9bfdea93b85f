/*
 * Base MonoBehaviour for UI parts that watch one shared graph filter subject and react when the
 * ergonomic assessment type changes. The static constructor takes the subject singleton once.
 * Start registers each instance with the subject and OnDestroy removes it. OnEnable and OnDisable
 * subscribe and unsubscribe the assessment-loaded and take-loaded events. Both events lead into
 * the abstract UpdateAssessment(RapidAssessment), which subclasses implement together with
 * UpdateView.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Core;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;
using System;
using UnityEngine;

namespace CYTATOR.Syverio.Graph
{
    public abstract class AbstractGraphFilterObserver : MonoBehaviour, IGraphFilterObserver
    {
        /// <summary>
        /// IndexerShown and IndexerLocked are the integer values of the SHOW and LOCK members. The
        /// counts below are computed once, when the type loads, so subclasses can size per-bone
        /// arrays from them.
        /// </summary>
        public static readonly Array IndexerValues = EnumExtension.Values<FilterIndexer>();
        public static readonly int IndexerSize = IndexerValues.Length;
        public const int IndexerShown = (int)FilterIndexer.SHOW;
        public const int IndexerLocked = (int)FilterIndexer.LOCK;
        public static readonly int StatsBoneCount = EnumExtension.Count<StatsBone>();
        public static readonly int StatsRotationCount = EnumExtension.Count<StatsRotation>();
        public static readonly int StatsGlobalCount = EnumExtension.Count<StatsGlobal>();
        /// <summary>
        /// Static, so every observer of every subclass shares the same subject.
        /// </summary>
        protected static GraphFilterSubject subject;

        protected RapidAssessment Rapid
        {
            get
            {
                if (!ErgoController.Exists)
                {
                    return RapidAssessment.None;
                }

                // None until an avatar is focused: a licence check loads an assessment before the
                // first avatar is added.
                return ErgoController.Instance.FocusedAvatar?.AssessmentType ?? RapidAssessment.None;
            }
        }

        static AbstractGraphFilterObserver()
        {
            subject = GraphFilterSubject.Instance;
        }

        protected virtual void OnEnable()
        {
            if (ErgoController.Exists)
            {
                ErgoController.Instance.OnAssessmentLoaded += UpdateAssessment;
            }

            TakeManager takeManager = TakeManager.Instance;
            takeManager.OnTakeLoaded += UpdateAssessment;

            // When TakeManager.OnTakeLoaded is sent the TakeViewClient isn't instantiated yet but timeline is updated
            if (!takeManager.TakeOpened && ErgoController.Instance.FocusedAvatar != null)
            {
                // Applies the current assessment right away, because the events subscribed above
                // only report loads that happen after this point.
                UpdateAssessment(Rapid);
            }
        }

        protected virtual void Start()
        {
            // Registration is done in Start, not OnEnable, so a disabled component stays
            // registered with the subject. Only OnDestroy removes it.
            subject.AddObserver(this);
        }

        protected virtual void OnDisable()
        {
            if (ErgoController.Exists)
            {
                ErgoController.Instance.OnAssessmentLoaded -= UpdateAssessment;
            }

            if (TakeManager.Exists)
            {
                TakeManager.Instance.OnTakeLoaded -= UpdateAssessment;
            }
        }

        protected virtual void OnDestroy()
        {
            subject.RemoveObserver(this);
        }

        protected abstract void UpdateAssessment(RapidAssessment assessment);

        /// <summary>
        /// The take is ignored and the focused avatar's assessment type is read again, so both
        /// events end in the same abstract method.
        /// </summary>
        protected virtual void UpdateAssessment(Take take)
        {
            UpdateAssessment(Rapid);
        }

        public abstract void UpdateView();
    }
}
