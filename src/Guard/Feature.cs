namespace CYTATOR.Syverio.Guard
{
	/// <summary>
	/// This class allows to describe a special feature of the software.
	/// </summary>
	public class Feature
	{
		/// <summary>
		/// The name of the feature.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// The id of the feature.
		/// </summary>
		public string Id
		{
			get;
			set;
		}

		/// <summary>
		/// The string name of the feature
		/// </summary>
		public override string ToString()
		{
			// Can return null when no name was read.
			return Name;
		}
	}
}
