/*
 * A text that shows the focused avatar's rapid-assessment score every frame while m_Initialized is
 * set. The flag starts from ErgoController.Assessing on enable and is set again when an avatar is
 * focused. When the avatars become empty, the flag is cleared and the text shows a translated
 * "N/A".
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
	[RequireComponent (typeof(Text))]
	public class RapidAssessmentTextScoreGui : MonoBehaviour
	{
		private ErgoController m_Ergo = null;
		private Text m_Text = null;

		/// <summary>
		/// Read through the focused avatar on each access, so the text follows focus changes.
		/// </summary>
		private AbstractAssessmentScore Score => m_Ergo.FocusedAvatar.Assessment.Score;

		private bool m_Initialized = false;

		protected void OnEnable ()
		{
			m_Ergo = ErgoController.Instance;
			if (m_Ergo)
			{
				m_Text = GetComponent<Text>();

				m_Ergo.OnAvatarsEmpty += SetOffAssessment;
				m_Ergo.OnAvatarFocused += Initialize;

				// Without this, a view enabled during an ongoing assessment would wait for the
				// next focus event before showing anything.
				m_Initialized = m_Ergo.Assessing;
			}
		}

		protected void OnDisable ()
		{
			if (ErgoController.Instance)
			{
				// Unsubscribes from the controller cached at enable.
				m_Ergo.OnAvatarsEmpty -= SetOffAssessment;
				m_Ergo.OnAvatarFocused -= Initialize;
			}
		}

		protected void Update ()
		{
			if (m_Initialized)
			{
				switch (m_Ergo.AssessmentType)
				{
					// RULA and REBA show their left and right results as "left | right". EAWS
					// shows result 1 and Muri result 0. Any other assessment type shows a
					// translated "N/A".
					case RapidAssessment.Rula:
					case RapidAssessment.Reba:
						m_Text.text = string.Format("{0} | {1}", Score.GetResult((int)RapidScore.Left), Score.GetResult((int)RapidScore.Right));
						break;
					case RapidAssessment.Eaws:
						m_Text.text = string.Format("{0}", Score.GetResult(1));
						break;
					case RapidAssessment.Muri:
						m_Text.text = string.Format("{0}", Score.GetResult(0));
						break;
					default:
						m_Text.text = "N/A".Tr();
						break;
				}

			}
		}

		private void SetOffAssessment ()
		{
			if (m_Text)
			{
				m_Text.text = "N/A".Tr();
			}
			m_Initialized = false;
		}

		private void Initialize (SyverioAvatar avatar)
		{
			m_Initialized = true;
		}
	}
}
