/*
 * Extends the mean score panel with separate left and right mean scores and maxima. Enabling
 * registers the private UpdateMaxScores through the ErgoController, and disabling removes it from
 * OnAssessmentLoaded. UpdateMeanScore copies the left and right means from the statistics data
 * after the base update. The private overload reads the focused avatar's assessment and passes its
 * MaxScore to the public overload, which writes one maximum into both labels.
 */
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// A instance of <see cref="MeanScoreGUI"/> which calculate the average rula score.
    /// </summary>
    public class RulaRebaMeanScoreGUI : MeanScoreGUI
    {
        [SerializeField] private Text m_LeftScoreText;
        [SerializeField] private Text m_RightScoreText;
        [SerializeField] private Text m_LeftMaxText;
        [SerializeField] private Text m_RightMaxText;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (MonoBehaviourSingleton<ErgoController>.Exists)
            {
                MonoBehaviourSingleton<ErgoController>.Instance.AddAssessmentLoadedCallback(UpdateMaxScores);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (MonoBehaviourSingleton<ErgoController>.Exists)
            {
                MonoBehaviourSingleton<ErgoController>.Instance.OnAssessmentLoaded -= UpdateMaxScores;
            }
        }

        public override void UpdateMeanScore()
        {
            base.UpdateMeanScore();
            // This reads the controller instance without checking that it exists.
            StatisticsController statsController = MonoBehaviourSingleton<StatisticsController>.Instance;
            m_LeftScoreText.text = statsController.StatisticsData.LeftMeanScore.ToString();
            m_RightScoreText.text = statsController.StatisticsData.RightMeanScore.ToString();
        }

        public override void UpdateMaxScores(int maxScore)
        {
            base.UpdateMaxScores(maxScore);
            m_LeftMaxText.text = maxScore.ToString();
            // Both sides share the single maximum of the assessment.
            m_RightMaxText.text = maxScore.ToString();
        }

        private void UpdateMaxScores(RapidAssessment assessmentType)
        {
            // This is null with no focused avatar or a non-scorable assessment; the labels then
            // keep their previous maxima.
            AbstractScorableRapidAssessment assessment = (MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar?.Assessment) as AbstractScorableRapidAssessment;
            if (assessment != null)
            {
                UpdateMaxScores(assessment.MaxScore);
            }
        }
    }
}
