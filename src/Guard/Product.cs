using System.Collections.Generic;

namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// This class allows to describe a product, which have a list of possible special features.
	/// </summary>
	public class Product
	{
		/// <summary>
		/// The name of the product.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// The id of the product.
		/// </summary>
		public string Id
		{
			get;
			set;
		}

		/// <summary>
		/// The product features.
		/// </summary>
		public List<Feature> Features
		{
			get;
			set;
		}

		/// <summary>
		/// The string name of the product
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
