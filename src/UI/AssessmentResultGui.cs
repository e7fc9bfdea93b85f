/*
 * Shows only the stamp object that matches the rapid assessment ErgoController reports as loaded.
 * Start checks that every stamp slot is filled and registers SetStampsActivation as the
 * assessment-loaded callback. OnDestroy removes it.
 */
using CYTATOR.Syverio.Ergo;
using UnityEngine;
using CYTATOR.Syverio.Common;
using System.Linq;
using System;

namespace CYTATOR.Syverio.UI
{
	public class AssessmentResultGui : MonoBehaviour
	{
		/// <summary>
		/// The slots are ordered by the integer value of each enum member.
		/// </summary>
		[SerializeField, EnumArray (typeof (Assessment))]
		private GameObject[] m_Stamps = new GameObject[Enum.GetNames (typeof (Assessment)).Length];

		private void Start ()
		{
			if (m_Stamps.Length != Enum.GetNames (typeof (Assessment)).Length || m_Stamps.Contains (null))
			{
				Debug.LogError ("AssessmentResultGui: Missing reference to a stamp GUI.");
			}
			ErgoController.Instance.AddAssessmentLoadedCallback (SetStampsActivation);
		}

		private void OnDestroy ()
		{
			if (ErgoController.Exists)
			{
				ErgoController.Instance.OnAssessmentLoaded -= SetStampsActivation;
			}
		}

		/// <summary>
		/// Deactivate is called on the stamp at every RapidAssessment value's integer index, and
		/// Activate on the loaded one's. So the m_Stamps order must line up with RapidAssessment's
		/// integer values.
		/// </summary>
		private void SetStampsActivation (RapidAssessment loadedAssessment)
		{
			foreach (RapidAssessment assessment in Enum.GetValues (typeof (RapidAssessment)))
			{
				m_Stamps[(int)assessment].Deactivate ();
			}
			m_Stamps[(int)loadedAssessment].Activate ();
		}
	}
}
