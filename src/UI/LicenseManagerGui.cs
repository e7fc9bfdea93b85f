/*
 * Makes the required Button open license information once the license has been checked, and
 * otherwise start a license check.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
	[RequireComponent(typeof(Button))]
	public class LicenseManagerGui : MonoBehaviour
	{
		private void Start ()
		{
			GetComponent<Button>().onClick.AddListener(() =>
			{
				if (LicenseManager.Checked)
				{
					LicenseManager.OpenLicenseInformation();
				}
				else
				{
					LicenseManager.CheckLicense();
				}
			});
		}
	}
}
