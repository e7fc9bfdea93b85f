using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Globalization;
using UnityEngine;

namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// Encrypted license file manager,
	/// This class ease the reading/writing of an encrypted license file
	/// </summary>
	public class LicenseFileManager
	{
		/// <summary>
		/// Reads a file with the provided path.
		/// </summary>
		/// <param name="path">Path to the license file.</param>
		/// <param name="key">Encryption key.</param>
		/// <param name="iv">Encryption iv.</param>
		/// <returns>Returns the license read from the file.</returns>
		public static License Read(string path, string key, string iv)
		{
			string creationDate = null;
			string name = null;
			string firstName = null;
			string email = null;
			string osKey = null;
			string productId = null;
			string productName = null;
			List<Feature> productFeatures = new List<Feature>();
			string exp = null;
			string currentNode = null;

			// The whole file is one base64 block. A wrong key, IV or content throws here, before
			// any XML is read.
			StreamReader fileStream = new StreamReader(path);
			string decrypted = AesEncryption.Decrypt(fileStream.ReadToEnd(), key, iv);
			XmlReader reader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(decrypted ?? string.Empty)));
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// currentNode keeps the last opened element's name, so each text node is
						// assigned by the element it sits in. Names are case-sensitive and must
						// match those Write emits.
						currentNode = reader.Name;
						switch (currentNode)
						{
							case "product":
								productId = reader.GetAttribute("id");
								productName = reader.GetAttribute("name");
								break;
							// Features are collected wherever they appear, not only inside
							// product.
							case "feature":
								string featureId = reader.GetAttribute("id");
								string featureName = reader.GetAttribute("name");
								Feature feature = ProductManager.CreateFeature(featureId, featureName);
								productFeatures.Add(feature);
								break;
						}
						break;
					case XmlNodeType.Text:
						switch (currentNode)
						{
							case "name":
								name = reader.Value;
								break;
							case "firstName":
								firstName = reader.Value;
								break;
							case "email":
								email = reader.Value;
								break;
							case "osKey":
								osKey = reader.Value;
								break;
							case "creationDate":
								creationDate = reader.Value;
								break;
							case "expiration":
								exp = reader.Value;
								break;
						}
						break;
				}
			}

			// Elements absent from the file leave their values null; nothing is validated.
			Product product = ProductManager.CreateProduct(productId, productName, productFeatures);

			reader.Close();
			fileStream.Close();

			return CreateLicense(creationDate, name, firstName, email, osKey, product, exp);
		}

		/// <summary>
		/// Creates a .lic file with the provided license.
		/// </summary>
		/// <param name="license">License to write.</param>
		/// <param name="path">Path to the license file.</param>
		/// <param name="key">Encryption key.</param>
		/// <param name="iv">Encryption iv.</param>
		public static void Write(License license, string path, string key, string iv)
        {
            MemoryStream currentStream = new MemoryStream();
            // Disposing the writer at the end of the using block flushes it before the stream is
            // read below.
            using (XmlWriter xmlWriter = XmlWriter.Create(currentStream))
            {
                xmlWriter.WriteStartElement("license");

			    xmlWriter.WriteElementString("creationDate", license.CreationDate);
			    xmlWriter.WriteElementString("name", license.Name);
			    xmlWriter.WriteElementString("firstName", license.FirstName);
			    xmlWriter.WriteElementString("email", license.Email);
			    xmlWriter.WriteElementString("osKey", license.OSKey);
			    
			    // The product is written with attributes and nested feature elements, the layout
			    // Read expects.
			    xmlWriter.WriteStartElement("product");
			    xmlWriter.WriteAttributeString("id", license.Product.Id);
			    xmlWriter.WriteAttributeString("name", license.Product.Name);
			    foreach (Feature feature in license.Product.Features)
			    {
			    	xmlWriter.WriteStartElement("feature");
			    	xmlWriter.WriteAttributeString("id", feature.Id);
			    	xmlWriter.WriteAttributeString("name", feature.Name);
			    	xmlWriter.WriteEndElement();
			    }
			    xmlWriter.WriteEndElement();
			    xmlWriter.WriteElementString("expiration", license.Expiration);
                
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
            }

            // The XML goes through a UTF-8 string because Encrypt takes text.
            string encrypted = AesEncryption.Encrypt(Encoding.UTF8.GetString(currentStream.ToArray()), key, iv);
            
            StreamWriter fileStream = new StreamWriter(path);
            // WriteLine appends a newline, which base64 decoding in Read ignores.
            fileStream.WriteLine(encrypted);
            fileStream.Close();
		}

		/// <summary>
		/// Creates a license from the following parameters.
		/// </summary>
		/// <param name="name">License name.</param>
		/// <param name="firstName">License first name.</param>
		/// <param name="email">License email.</param>
		/// <param name="osKey">License os key.</param>
		/// <param name="product">License product.</param>
		/// <param name="expiration">License expiration date.</param>
		public static License CreateLicense(string name, string firstName, string email, string osKey, Product product, string expiration)
		{
			// CreationDate uses the invariant culture so IsLicenseExpired can parse it back under
			// any machine culture.
			return new License
			{
				CreationDate = DateTime.Today.ToString(CultureInfo.InvariantCulture),
				Name = name,
				FirstName = firstName,
				Email = email,
				OSKey = osKey,
				Product = product,
				Expiration = expiration
			};
		}

		/// <summary>
		/// Creates a license from the following parameters.
		/// </summary>
		/// <param name="creationDate">License creation date.</param>
		/// <param name="name">License name.</param>
		/// <param name="firstName">License first name.</param>
		/// <param name="email">License email.</param>
		/// <param name="osKey">License os key.</param>
		/// <param name="product">License product.</param>
		/// <param name="expiration">License expiration date.</param>
		private static License CreateLicense(string creationDate, string name, string firstName, string email, string osKey, Product product, string expiration)
		{
			return new License
			{
				CreationDate = creationDate,
				Name = name,
				FirstName = firstName,
				Email = email,
				OSKey = osKey,
				Product = product,
				Expiration = expiration
			};
		}
	}
}
