/*
 * Keeps a user's name, first name, email and this machine's Windows product key, and saves or
 * loads them as XML with XmlSerializer. Even on load the key is read from the registry first, then
 * replaced by the value stored in the file.
 */
using System.Xml.Serialization;
using System;
using System.IO;

namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// The UserInformation class stores the user information required for the
    /// registration handling.
	/// </summary>
	[XmlRoot("UserInformation", IsNullable = false)]
	public class UserInformation
	{
		public String Name;
		public String FirstName;
		public String Email;
		public String WindowsProductKey;

		public UserInformation(string name, string firstName, string email)
		{
			this.Name = name;
			this.FirstName = firstName;
			this.Email = email;
			// Read from the registry on every construction; empty when neither product-id value
			// exists.
			this.WindowsProductKey = KeyDecoder.GetOSKey();
		}

		public UserInformation() : this(String.Empty, String.Empty, String.Empty)
		{
		}

		public void Serialize(string filename)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(UserInformation));

			using (TextWriter writer = new StreamWriter(filename))
			{
				serializer.Serialize(writer, this);
			}
		}

		public static UserInformation Deserialize(string filename)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(UserInformation));

			// FileMode.Open throws if the file is missing.
			using (FileStream reader = new FileStream(filename, FileMode.Open))
			{
				return (UserInformation) serializer.Deserialize(reader);
			}
		}
	}
}
