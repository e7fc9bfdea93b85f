/*
 * Shows one toggle per StatsBone limb and keeps them in step with the shared graph filter subject
 * inherited from AbstractGraphFilterObserver. Toggling a limb writes that bone into
 * subject.CurrentShown. UpdateView reads the subject's locked and shown state back onto the
 * toggles without firing their listeners. On enable, when RULA results and a scorable rapid
 * assessment are both available, it preselects the limb with the highest mean-to-maximum score
 * ratio.
 */
using System;
using System.Linq;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    using Graph;

    public class AvatarLimbSelector : AbstractGraphFilterObserver
    {
        /// <summary>
        /// Indexed by the int value of StatsBone, so element order must follow the enum order.
        /// </summary>
        [EnumArray(typeof(StatsBone))]
        public Toggle[] Limbs = new Toggle[AbstractGraphFilterObserver.StatsBoneCount];

        private void Awake()
        {
            if(Limbs.Length != StatsBoneCount)
            {
                Debug.LogError("AvatarLimbSelector: bad number of limbs specified.");
            }
            else if(Limbs.Contains(null))
            {
                Debug.LogError("AvatarLimbSelector: missing a limb reference.");
            }

            // Clears every toggle silently before the listeners below are attached, so the reset
            // cannot push a bone into the subject.
            ResetToggles();

            foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
            {
                // The listener ignores the new toggle value, so both checking and unchecking a
                // limb set that bone as CurrentShown.
                Limbs[(int)bone].onValueChanged.AddListener((a) => { AbstractGraphFilterObserver.subject.CurrentShown = bone; });
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Runs before the worst-bone selection so the Legs toggle's interactivity matches the
            // base class's Rapid value.
            UpdateAssessment(Rapid);

            float[] meanLimbScores = (MonoBehaviourSingleton<StatisticsController>.Instance.Results as RulaStatisticResult)?.GetMeanLimbsData();
            int[] maxLimbScores = ((MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar?.Assessment) as AbstractScorableRapidAssessment)?.LimbsMaxScores;

            // Preselection is skipped unless both casts succeed, i.e. the results are RULA and the
            // assessment is scorable.
            if (meanLimbScores != null && maxLimbScores != null)
            {
                AbstractGraphFilterObserver.subject.CurrentShown = ComputeWorstBone(meanLimbScores, maxLimbScores);
            }
        }

        /// <summary>
        /// Returns the bone whose mean score is largest relative to its maximum; both arrays are
        /// indexed by StatsBone value.
        /// </summary>
        public StatsBone ComputeWorstBone(float[] meanLimbScores, int[] maxLimbScores)
        {
            int worstBone = 0;

            for (int bone = 1; bone < AbstractGraphFilterObserver.StatsBoneCount; ++bone)
            {
                // Float divided by int gives a float ratio; e.g. mean 3 of max 6 gives 0.5 and
                // mean 2 of max 3 gives about 0.67, so the second bone wins. The strict comparison
                // keeps the lower index on ties.
                if (meanLimbScores[bone] / maxLimbScores[bone] > meanLimbScores[worstBone] / maxLimbScores[worstBone])
                {
                    worstBone = bone;
                }
            }

            return (StatsBone)worstBone;
        }

        public void ResetToggles()
        {
            foreach(Toggle limb in Limbs)
            {
                limb.SetIsOnWithoutNotify(false);
            }
        }

        public override void UpdateView()
        {
            foreach (StatsBone bone in EnumExtension.Values<StatsBone>())
            {
                // Each toggle first reflects only whether its bone is locked.
                Limbs[(int)bone].SetIsOnWithoutNotify(subject.Locked(bone));
            }

            // The current bone then overrides that, showing checked if it is either shown or
            // locked.
            Limbs[(int)subject.CurrentShown].SetIsOnWithoutNotify(subject.Shown(subject.CurrentShown) || subject.Locked(subject.CurrentShown));
        }

        protected override void UpdateAssessment(RapidAssessment assessement)
        {
            // Legs can be toggled only under REBA; other assessments leave it visible but
            // disabled.
            Limbs[(int)StatsBone.Legs].interactable = assessement == RapidAssessment.Reba;
        }
    }
}
