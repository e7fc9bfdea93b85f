/*
 * Each frame, writes one score and its criticality colour into an optional text and graphic.
 * During replay the score comes from the stored statistics of the frame under the replay timer.
 * Otherwise, while assessing, it comes from the focused avatar's live score. In any other state
 * the text shows 0 and the colour is white.
 */
using UnityEngine;
using UnityEngine.UI;
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Common;
using CYTATOR.Syverio.Record;
using CYTATOR.Syverio.Statistics;

namespace CYTATOR.Syverio.UI
{
	public class AssessmentResultStamp : MonoBehaviour
	{
		[SerializeField] private Text m_ResultText;
		[SerializeField] private Graphic m_ColorGraphic;
		/// <summary>
		/// Selects which result GetResult reads from a score, so several stamps can show different
		/// parts of the same score.
		/// </summary>
		[SerializeField] private int m_ScoreIndex;

		private void Update ()
		{
			StatisticsController statistics = StatisticsController.Instance;
			ErgoController ergo = MonoBehaviourSingleton<ErgoController>.Instance;
			ReplayHandler replayer = TakeManager.Instance.Replayer;

			int score = 0;
			Color color = Color.white;

			if (replayer.Replaying)
			{
				// Converts the replay time to a mocap frame index, which picks that frame's stored
				// score.
				int frame = statistics.MocapAnimation.TimeToFrame(replayer.Timer);
				score = statistics.Scores[frame].GetResult(m_ScoreIndex);
				// The criticality is cast to int and used as an index into ScoresColors, which
				// holds three colours.
				color = SyverioColor.ScoresColors[(int)ergo.FocusedAvatar.Assessment.GetCriticality(score)];
			}
			else if (ergo.Assessing)
			{
				score = ergo.FocusedAvatar.Assessment.Score.GetResult(m_ScoreIndex);
				color = SyverioColor.ScoresColors[(int)ergo.FocusedAvatar.Assessment.GetCriticality(score)];
			}

			// Unassigned references are skipped, so a stamp may drive only the text or only the
			// colour.
			if (m_ResultText)
			{
				m_ResultText.text = score.ToString();
			}
			if (m_ColorGraphic)
			{
				m_ColorGraphic.color = color;
			}
		}
	}
}
