/*
 * Shows its GameObject only while the loaded rapid assessment is in m_Assessments, re-evaluating
 * on every ErgoController assessment-loaded callback. Subclasses can replace the list through
 * SetUpAssessments.
 */
using CYTATOR.Syverio.Ergo;
using CYTATOR.Syverio.Common;
using System.Linq;
using UnityEngine;

namespace CYTATOR.Syverio.UI
{
	public class AssessmentViewActivator : MonoBehaviour
	{
		[SerializeField] private RapidAssessment[] m_Assessments = new RapidAssessment[0];

		protected virtual void Awake ()
		{
			// If no ErgoController exists at Awake, no callback is registered and the active state
			// never changes from here.
			if (ErgoController.Exists)
			{
				ErgoController.Instance.AddAssessmentLoadedCallback(UpdateActivation);
			}
		}

		protected virtual void OnDestroy ()
		{
			if (ErgoController.Exists)
			{
				ErgoController.Instance.OnAssessmentLoaded -= UpdateActivation;
			}
		}

		protected void SetUpAssessments (params RapidAssessment[] assessments) => m_Assessments = assessments;

		/// <summary>
		/// An empty list hides the object for every assessment.
		/// </summary>
		protected virtual void UpdateActivation (RapidAssessment assessment) => gameObject.SetActive(m_Assessments.Contains(assessment));
	}
}
