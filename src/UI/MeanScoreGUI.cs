using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Statistics;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
    /// <summary>
    /// This GUI displays average score for current capture.
    /// </summary>
    public class MeanScoreGUI : MonoBehaviour
    {
        /// <summary>
        /// Displays the score mean.
        /// </summary>
        [SerializeField]
        Text m_GlobalScoreText;

        /// <summary>
        /// Whether the maximum score is displayed.
        /// </summary>
        [SerializeField]
        bool m_DisplayMaxScore = true;

        /// <summary>
        /// Displays the maximum score.
        /// </summary>
        [SerializeField]
        Text m_GlobalMaxText;

        /// <summary>
        /// Sets the background color of the mean score displayed.
        /// </summary>
        [SerializeField]
        Image m_MeanScoreBackground;

        protected virtual void OnEnable()
        {
            // The controller may not exist, for example during teardown. The score then stays
            // unchanged until the next enable.
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsRefreshed += UpdateMeanScore;

                // During replay no refresh event may arrive, so the current score is shown at
                // once.
                if (MonoBehaviourSingleton<Record.TakeManager>.Instance.Replayer.Replaying)
                {
                    UpdateMeanScore();
                }
            }
        }

        protected virtual void Start()
        {
            // Only display the max score if the user wants it
            m_GlobalMaxText.gameObject.SetActive(m_DisplayMaxScore);
        }

        protected virtual void OnDisable()
        {
            if (MonoBehaviourSingleton<StatisticsController>.Exists)
            {
                MonoBehaviourSingleton<StatisticsController>.Instance.OnStatisticsRefreshed -= UpdateMeanScore;
            }
        }

        /// <summary>
        /// Updates displayed mean score.
        /// </summary>
        public virtual void UpdateMeanScore()
        {
            StatisticsController controller = MonoBehaviourSingleton<StatisticsController>.Instance;

            // The mean score's criticality picks the background color.
            ErgonomicsCriticality critic = MonoBehaviourSingleton<ErgoController>.Instance.FocusedAvatar.Assessment.GetCriticality(controller.StatisticsData.MeanScore);

            m_GlobalScoreText.text = controller.StatisticsData.MeanScore.ToString();
            m_MeanScoreBackground.color = ErgoController.GetColorFromCriticity(critic);
        }

        /// <summary>
        /// Updates displayed max scores.
        /// </summary>
        /// <param name="maxScore">The score to use.</param>
        public virtual void UpdateMaxScores(int maxScore)
        {
            // Only called from outside this class; it does not check m_DisplayMaxScore.
            m_GlobalMaxText.text = maxScore.ToString();
        }
    }
}
