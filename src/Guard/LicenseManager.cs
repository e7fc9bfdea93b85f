using System;
using System.IO;
using System.Linq;
using CYTATOR.Syverio.Guard;
using CYTATOR.Syverio.UI.Popups;
using UnityEngine;

namespace CYTATOR.Syverio
{
	/// <summary>
	/// Checks the user's licence file and tells which features it grants. It fails closed: a
	/// missing file, a file that can't be decrypted, a licence for another product or machine, or
	/// an expired one, grants no feature.
	/// </summary>
	public static class LicenseManager
	{
		/// <summary>
		/// The licensed features, numbered as the assessments, since both are cast to each other.
		/// </summary>
		public enum Feature
		{
			None = 0,
			Rula = 1,
			Reba = 2,
			Niosh = 3,
			Nfx35109 = 4,
			Eaws = 5,
			ErgoSquare = 6,
			Muri = 7,
			ReachZones = 8
		}

		/// <summary>
		/// Name of the licence file in the user's data folder.
		/// </summary>
		public const string LICENSE_FILE_NAME = "license.lic";

		/// <summary>
		/// Resources path of the registration popup's prefab.
		/// </summary>
		public const string REGISTRATION_POPUP_PATH = "Popups/UserInformationPopup";

		/// <summary>
		/// The licence file's key, its IV and the product id are not part of this source: none is
		/// given here, so no licence file validates.
		/// </summary>
		private static readonly string s_Key = null;
		private static readonly string s_Iv = null;
		private static readonly int? s_ProductId = null;

		/// <summary>
		/// The licence validated by the last check, null when it failed.
		/// </summary>
		private static License s_License;

		/// <summary>
		/// Raised at the end of each check, whatever its result.
		/// </summary>
		public static event Action OnLicenceChecked;

		/// <summary>
		/// True when the last check validated a licence.
		/// </summary>
		public static bool Checked => s_License != null;

		public static string LicenseFilePath => Path.Combine(Application.persistentDataPath, LICENSE_FILE_NAME);

		/// <summary>
		/// Reads and validates the licence file, tells the user when it fails, then raises
		/// <see cref="OnLicenceChecked"/>.
		/// </summary>
		public static void CheckLicense()
		{
			s_License = null;
			string failure;
			try
			{
				failure = Validate(LicenseFilePath, out s_License);
			}
			catch (Exception e)
			{
				// A file that can't be decrypted or read, or an OS key that can't be read.
				failure = I18n.Tr("The licence could not be read: {0}", e.Message);
			}

			if (failure != null)
			{
				Debug.LogWarning("LicenseManager: " + failure);
				if (PopupManager.Instantiated)
					PopupManager.OpenMessageBox(failure, OfferRegistration, PopupType.Warning);
			}

			OnLicenceChecked?.Invoke();
		}

		/// <summary>
		/// Shows the holder, product, features and expiry of the checked licence.
		/// </summary>
		public static void OpenLicenseInformation()
		{
			if (!Checked)
				return;

			var text = I18n.Tr("Licence of {0} {1} ({2})\nProduct: {3}\nFeatures: {4}\nExpiration: {5}",
				s_License.FirstName, s_License.Name, s_License.Email, s_License.Product,
				string.Join(", ", s_License.Product.Features), s_License.Expiration);
			if (PopupManager.Instantiated)
				PopupManager.OpenMessageBox(text);
			else
				Debug.Log(text);
		}

		/// <summary>
		/// True when the checked licence grants the feature; nothing is granted without one.
		/// </summary>
		public static bool IsFeatureAvailable(Feature feature)
		{
			return Checked && s_License.IsActive(s_ProductId.Value, (int)feature);
		}

		/// <summary>
		/// Once the user has read that no licence file exists, opens the registration popup, whose
		/// validation writes the user's registration file, or tells why it could not.
		/// </summary>
		private static void OfferRegistration(MessageBox.MessageBoxArgs args)
		{
			var prefab = Resources.Load<UserInformationPopup>(REGISTRATION_POPUP_PATH);
			if (!args.Validated || File.Exists(LicenseFilePath) || !prefab)
				return;

			UserInformationPopup popup = null;
			popup = PopupManager.OpenCustomInteractablePopup(prefab, closing =>
			{
				if (!closing.Validated)
					return;
				try
				{
					// Reads the OS key, which only Windows' registry holds.
					new UserInformation(popup.NameInputField.text, popup.FirstnameInputField.text, popup.EmailInputField.text)
						.Serialize(popup.FileNameInputField.text);
				}
				catch (Exception e)
				{
					PopupManager.OpenMessageBox(I18n.Tr("The registration file could not be written: {0}", e.Message), type: PopupType.Error);
				}
			});
		}

		/// <returns>Null when the licence is valid, else why it isn't.</returns>
		private static string Validate(string path, out License license)
		{
			license = null;
			if (!File.Exists(path))
				return I18n.Tr("No licence file was found at {0}.", path);

			var read = LicenseFileManager.Read(path, s_Key, s_Iv);
			if (!s_ProductId.HasValue || !read.IsActive(s_ProductId.Value))
				return I18n.Tr("The licence is not valid for this product or this machine.");

			license = read;
			return null;
		}
	}
}
