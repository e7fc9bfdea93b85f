using UnityEngine;


public static class QuaternionExtension
{
	/// <summary>
	/// There are 2 equal representations for each orientation.
	/// </summary>
	public static bool Approximately(this Quaternion first, Quaternion second)
	{
		// q and -q give the same rotation, so the absolute dot product is compared with 1.
		return Mathf.Approximately(Mathf.Abs(Quaternion.Dot(first, second)), 1.0f);
	}
}
