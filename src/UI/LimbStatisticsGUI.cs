/*
 * Shows the mean score of each limb as an animated slider whose maximum follows the loaded rapid
 * assessment. Sliders are indexed by StatsBone; Awake checks them and initializes each one.
 * Enabling resets the sliders, subscribes to statistics generation and assessment loading, and
 * applies the current assessment at once. UpdateAssessment hides or shows the legs row, sets each
 * slider's maximum, then calls UpdateStatistics. UpdateStatistics sets each slider's target from
 * the mean limb data and replays the Tweener from the start.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;
using System.Linq;
using UnityEngine;
using WhiteCat.Tween;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// Upper Limb and Trunk positions overview UI
    /// </summary>
    [RequireComponent(typeof(Tweener))]
    public class LimbStatisticsGUI : MonoBehaviour
    {

        /// <summary>
        /// Indexed by (int)StatsBone, so the inspector order must follow the enum and the length
        /// must equal its member count.
        /// </summary>
        [EnumArray(typeof(StatsBone))] public TweenableLimbSlider[] LimbSliders = new TweenableLimbSlider[EnumExtension.Count<StatsBone>()];

        void Awake()
        {
            // These checks only log; the loop below still runs over every element.
            if (LimbSliders.Length != EnumExtension.Count<StatsBone>())
            {
                Debug.LogError("LimbStatisticsGUI: bad number of limbs specified.");
            }
            else if (LimbSliders.Contains(null))
            {
                Debug.LogError("LimbStatisticsGUI: missing a limb reference.");
            }

            foreach (TweenableLimbSlider slider in LimbSliders)
            {
                slider.InitializeSlider();
            }
        }

        private void OnEnable()
        {
            ResetStatistics();
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsGenerated += UpdateStatistics;
            }
            if (MonoBehaviourSingleton<ErgoController>.Exists)
            {
                ErgoController ergoController = MonoBehaviourSingleton<ErgoController>.Instance;
                ergoController.OnAssessmentLoaded += UpdateAssessment;
                // Apply the current assessment now, so the maxima match an assessment loaded
                // before this component was enabled.
                UpdateAssessment(ergoController.AssessmentType);
            }
        }

        private void OnDisable()
        {
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsGenerated -= UpdateStatistics;
            }
            if (MonoBehaviourSingleton<ErgoController>.Exists)
            {
                MonoBehaviourSingleton<ErgoController>.Instance.OnAssessmentLoaded -= UpdateAssessment;
            }
        }

        private void ResetStatistics()
        {
            foreach (TweenableLimbSlider slider in LimbSliders)
            {
                slider.ResetSlider();
            }
        }

        private void UpdateStatistics()
        {
            // The "as" cast gives null when the results are absent or of another type; no data
            // then leaves the sliders unchanged.
            RulaStatisticResult results = MonoBehaviourSingleton<StatisticsController>.Instance.Results as RulaStatisticResult;
            float[] meanLimbsData = results?.GetMeanLimbsData();
            if (meanLimbsData != null)
            {
                // The mean data is read by StatsBone index too, so it needs at least one entry per
                // enum member.
                for (int i = 0; i < EnumExtension.Count<StatsBone>(); i++)
                {
                    LimbSliders[i].UpdateSlider(meanLimbsData[i]);
                }
                Tweener tweener = GetComponent<Tweener>();
                // Each slider tween now runs from its current value to the new target, so
                // rewinding to zero and enabling replays that animation from the start.
                tweener.normalizedTime = 0;
                tweener.enabled = true;
            }
        }

        private void UpdateAssessment(RapidAssessment rapid)
        {
            AbstractScorableRapidAssessment assessment = (MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar?.Assessment) as AbstractScorableRapidAssessment;
            if(assessment != null)
            {
                // The grandparent object holds the whole legs row; it is shown only for REBA and
                // hidden for any other assessment.
                LimbSliders[(int)StatsBone.Legs].transform.parent.parent.gameObject.SetActive(rapid == RapidAssessment.Reba);

                // The maxima are also indexed by StatsBone, one per slider.
                int[] limbsMaxScores = assessment.LimbsMaxScores;
                for (int index = 0; index < EnumExtension.Count<StatsBone>(); index++)
                {
                    LimbSliders[index].UpdateSliderMax(limbsMaxScores[index]);
                }

                // Re-apply the current means so targets and colours use the new maxima.
                UpdateStatistics();
            }
        }
    }
}
