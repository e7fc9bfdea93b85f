/*
 * Keeps a Dropdown in two-way sync with the rapid assessment loaded in ErgoController. Options are
 * rebuilt on enable and after each license check, with None first and then every available
 * assessment, all as translated names. Picking an option maps its text back to the enum and loads
 * that assessment. Loading from elsewhere moves the selection. Each direction detaches the other's
 * listener while it acts, so neither triggers the other.
 */
using CYTATOR.Syverio.Ergo;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
	[RequireComponent (typeof(Dropdown))]
	public class RapidAssessmentsDropdown : MonoBehaviour
	{
		/// <summary>
		/// GetComponent runs on every access; nothing is cached.
		/// </summary>
		private Dropdown AssessmentsDropdown => GetComponent<Dropdown>();

		protected void OnEnable ()
		{
			ErgoController ergoController = ErgoController.Instance;
			if (ergoController)
			{
				LicenseManager.OnLicenceChecked += SetUpAssessmentsDropdown;
				ergoController.OnAssessmentLoaded += UpdateAssessment;
				SetUpAssessmentsDropdown();
			}
		}

		protected void OnDisable ()
		{
			ErgoController ergoController = ErgoController.Instance;
			if (ergoController)
			{
				LicenseManager.OnLicenceChecked -= SetUpAssessmentsDropdown;
				ergoController.OnAssessmentLoaded -= UpdateAssessment;
			}
		}

		private void SetUpAssessmentsDropdown ()
		{
			Dropdown dropdown = AssessmentsDropdown;
			dropdown.ClearOptions();
			// None is prepended, so option 0 is always None. The options hold translated names,
			// and SelectAssessment maps them back by text, so each name must be unique.
			dropdown.AddOptions(ErgoController.AvailableRapidAssessments.Prepend(RapidAssessment.None).Select(a => a.GetTranslation()).ToList());
			UpdateAssessment(ErgoController.Instance.AssessmentType);
		}

		private void SelectAssessment (int assessmentIndex)
		{
			string assessmentName = AssessmentsDropdown.options[assessmentIndex].text;
			// FirstOrDefault gives the enum's default (value 0) when no translation matches the
			// option text.
			RapidAssessment selectedAssessment = EnumExtension.Values<RapidAssessment>().Where(a => a.GetTranslation() == assessmentName).FirstOrDefault();
			ErgoController ergoController = ErgoController.Instance;
			// Detached during the load so this dropdown is not called back for the change it
			// started itself.
			ergoController.OnAssessmentLoaded -= UpdateAssessment;
			ergoController.LoadAssessment(selectedAssessment);
			ergoController.OnAssessmentLoaded += UpdateAssessment;
		}

		private void UpdateAssessment (RapidAssessment assessment)
		{
			Dropdown dropdown = AssessmentsDropdown;
			// Removed before assigning value, so setting the selection in code does not fire
			// SelectAssessment and reload the assessment.
			dropdown.onValueChanged.RemoveListener(SelectAssessment);
			string assessmentName = assessment.GetTranslation();
			// FindIndex yields -1 when the assessment's name is not among the options.
			dropdown.value = dropdown.options.FindIndex(option => option.text == assessmentName);
			dropdown.RefreshShownValue();
			dropdown.onValueChanged.AddListener(SelectAssessment);
		}
	}
}
