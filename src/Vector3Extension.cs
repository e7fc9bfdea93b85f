using System.Globalization;

using UnityEngine;


public static class Vector3Extension
{
	public enum VectorDirection
	{
		Forward,
		Back,
		Up,
		Down,
		Right,
		Left
	}

	/// <summary>
	/// Signed angle in [-180, 180] degrees from <paramref name="from"/> to <paramref name="to"/>,
	/// both projected on the plane normal to <paramref name="normal"/>, positive clockwise around it.
	/// </summary>
	public static float ProjectionAngle(this Vector3 from, Vector3 to, Vector3 normal)
	{
		return Vector3.SignedAngle(Vector3.ProjectOnPlane(from, normal), Vector3.ProjectOnPlane(to, normal), normal);
	}

	/// <summary>
	/// Same as <see cref="ProjectionAngle"/>, named for the twists it measures.
	/// </summary>
	public static float ProjectionSignedAngle(this Vector3 from, Vector3 to, Vector3 normal)
	{
		return from.ProjectionAngle(to, normal);
	}

	/// <summary>
	/// Squared distance from <paramref name="point"/> to the line through
	/// <paramref name="linePoint"/> along <paramref name="direction"/>.
	/// </summary>
	public static float SquaredDistanceToLine(Vector3 point, Vector3 linePoint, Vector3 direction)
	{
		return Vector3.ProjectOnPlane(point - linePoint, direction).sqrMagnitude;
	}

	/// <summary>
	/// Parses the coordinates as they are written, in the current culture.
	/// </summary>
	public static Vector3 StringToVector3(string x, string y, string z)
	{
		return new Vector3(float.Parse(x, CultureInfo.CurrentCulture), float.Parse(y, CultureInfo.CurrentCulture), float.Parse(z, CultureInfo.CurrentCulture));
	}
}
