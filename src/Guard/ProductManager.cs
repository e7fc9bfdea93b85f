using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// This class allows to handle a list of products.
	/// </summary>
	public class ProductManager
	{
		/// <summary>
		/// The list containing all the products.
		/// </summary>
		public List<Product> Products
		{
			get;
			private set;
		}

		/// <summary>
		/// Read the xml configuration file to get the product details.
		/// </summary>
		/// <param name="path">The path to the xml configuration file to read.</param>
		/// <returns>Returns a list of all the products found in the configuration file.</returns>
		public static List<Product> ReadConfiguration(string path)
		{
            List<Product> products = new List<Product>();

            XmlTextReader reader = new XmlTextReader(path);
            // A DTD in the configuration makes reading throw instead of being processed.
            reader.DtdProcessing = DtdProcessing.Prohibit;
            int prodCount = 0;
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    // Names are case-sensitive and capitalized here, unlike the lowercase names in
                    // license files.
                    switch (reader.Name)
                    {
                        case "Product":
                            string productName = reader["name"];
                            var product = CreateProduct(reader["id"], productName);
                            products.Add(product);
                            prodCount++;
                            break;
                        case "Feature":
                            string featureName = reader["name"];
                            var feature = CreateFeature(reader["id"], featureName);
                            // A Feature belongs to the nearest Product before it. A Feature ahead
                            // of any Product makes ElementAt(-1) throw
                            // ArgumentOutOfRangeException.
                            AddFeature(products.ElementAt(prodCount-1), feature);
                            break;
                    }
                }
            }
            reader.Close();

            return products;
		}

		/// <summary>
		/// Returns a product with the given id.
		/// </summary>
		/// <param name="id">The id of the searched product.</param>
		/// <returns>Returns the product if found, else null.</returns>
		public Product GetProduct(string id)
		{
			// Returns the first match; a product with a null Id throws here.
			for (int i = 0; i < Products.Count; i++)
			{
				var product = Products.ElementAt(i);
				if (product.Id.Equals(id))
				{
					return product;
				}
			}

			return null;
		}

		/// <summary>
		/// Create a product.
		/// </summary>
		/// <param name="id">The product id.</param>
		/// <param name="name">The product name.</param>
		public static Product CreateProduct(string id, string name)
		{
			return new Product
			{
				Id = id,
				Name = name,
				Features = new List<Feature>()
			};
		}

		/// <summary>
		/// Create a product with the provided features.
		/// </summary>
		/// <param name="id">The product id.</param>
		/// <param name="name">The product name.</param>
		/// <param name="features">The features list.</param>
		public static Product CreateProduct(string id, string name, List<Feature> features)
		{
			Product product = CreateProduct(id, name);
			// The given list is stored by reference, so later changes to it show in the product.
			product.Features = features;
			return product;
		}

		/// <summary>
		/// Create a special feature with an unique id.
		/// </summary>
		/// <param name="id">The feature id.</param>
		/// <param name="name">The feature name.</param>
		public static Feature CreateFeature(string id, string name)
		{
			return new Feature
			{
				Id = id,
				Name = name
			};
		}

		/// <summary>
		/// Returns a feature from a given product and an id.
		/// </summary>
		/// <param name="product">The product in which to search.</param>
		/// <param name="id">The id of the searched feature.</param>
		/// <returns>Returns the feature if found, else null.</returns>
		public Feature GetFeature(Product product, string id)
		{
			List<Feature> features = product.Features;

			for (int i = 0; i < features.Count; i++)
			{
				Feature feature = features.ElementAt(i);
				if (feature.Id.Equals(id))
				{
					return feature;
				}
			}

			return null;
		}

		/// <summary>
		/// Add a feature to a product.
		/// <param name="product">The product in which to add the feature.</param>
		/// <param name="feature">The feature to add.</param>
		/// </summary>
		public static void AddFeature(Product product, Feature feature)
		{
			product.Features.Add(feature);
		}

		/// <summary>
		/// Remove a product.
		/// </summary>
		/// <param name="id">The product id.</param>
		public void RemoveProduct(string id)
		{
			for (int i = 0; i < Products.Count; i++)
			{
				if (Products.ElementAt(i).Id.Equals(id))
				{
					Products.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Remove a special feature with the given product id and feature id.
		/// </summary>
		/// <param name="productID">The product id.</param>
		/// <param name="featureId">The feature id to remove.</param>
		public void RemoveFeature(string productID, string featureId)
		{
            // An unknown productID leaves product null and makes GetFeature throw. An unknown
            // featureId only makes Remove do nothing.
            Product product = GetProduct(productID);
            var feature = GetFeature(product, featureId);
            RemoveFeature(product, feature);
		}


		/// <summary>
		/// Remove a special feature to the product.
		/// </summary>
		/// <param name="product">The product concerned.</param>
		/// <param name="feature">The feature to remove.</param>
		public static void RemoveFeature(Product product, Feature feature)
		{
			product.Features.Remove(feature);
		}
	}
}
