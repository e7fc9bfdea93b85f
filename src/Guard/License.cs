using System;
using System.Globalization;

namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// This class allows to represent a license.
	/// </summary>
	public class License
	{
		/// <summary>
		/// The creation date of the license.
		/// </summary>
		public string CreationDate
		{
			get;
			set;
		}

		/// <summary>
		/// The last name defined in the license.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// The first name defined in the license.
		/// </summary>
		public string FirstName
		{
			get;
			set;
		}

		/// <summary>
		/// The email defined in the license.
		/// </summary>
		public string Email
		{
			get;
			set;
		}

		/// <summary>
		/// The os key defined in the license.
		/// </summary>
		public string OSKey
		{
			get;
			set;
		}

		/// <summary>
		/// The product linked to the license.
		/// </summary>
		public Product Product
		{
			get;
			set;
		}

		/// <summary>
		/// The expiration date of the license.
		/// </summary>
		public string Expiration
		{
			get;
			set;
		}

		/// <summary>
		/// Returns whether the license is within its validity period.
		/// </summary>
		public bool IsLicenseExpired()
		{
			// Returns true when the license is usable: unlimited, or today lies between
			// CreationDate and Expiration inclusive. A null Expiration throws here.
			if (Expiration.Equals("unlimited")) return true;
			// Both dates are parsed with the invariant culture, matching how CreateLicense formats
			// CreationDate. An unparsable value throws.
			DateTime startDate = DateTime.Parse(Expiration, CultureInfo.InvariantCulture);
			DateTime endDate = DateTime.Parse(CreationDate, CultureInfo.InvariantCulture);
			return Expiration.Equals("unlimited") || (endDate.CompareTo(DateTime.Today) <= 0
			       && startDate.CompareTo(DateTime.Today) >= 0);
		}
		
		/// <summary>
		/// Returns whether the machine os key matches the license one.
		/// </summary>
		public bool IsMatchingOSKey()
		{
			// A null OSKey counts as a mismatch. The registry is read on every call.
			return OSKey?.Equals(KeyDecoder.GetOSKey()) ?? false;
		}

		/// <summary>
		/// Returns whether the license gives access to the provided product.
		/// </summary>
		/// <param name="productId">Checked product id.</param>
		/// <returns>True if the license gives access to the provided product, false otherwise.</returns>
		public bool IsActive(int productId)
		{
			// Ids are compared as strings, so the stored Id must be the plain decimal form, e.g.
			// "7", not "07".
			return Product.Id.Equals(productId.ToString()) && IsLicenseExpired() && IsMatchingOSKey();
		}

		/// <summary>
		/// Returns whether the license gives access to the provided feature.
		/// </summary>
		/// <param name="productId">Checked product id.</param>
		/// <param name="featureId">Checked feature id.</param>
		/// <returns>True if the license gives access to the provided feature, false otherwise.</returns>
		public bool IsActive(int productId, int featureId)
		{
			return IsActive(productId) && Product.Features.Exists(x => x.Id == featureId.ToString());
		}
	}
}
