using System.Collections.Generic;
using System.Linq;

using UnityEngine;


public static class TransformExtension
{
	/// <summary>
	/// The children are destroyed at the end of the frame, like any Destroy.
	/// </summary>
	public static void DestroyChildren(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}

	public static IEnumerable<T> GetComponentsInDirectChildren<T>(this Transform transform) where T : Component
	{
		return transform.Cast<Transform>().SelectMany(child => child.GetComponents<T>());
	}

	public static IEnumerable<T> GetComponentsInDirectActiveChildren<T>(this Transform transform) where T : Component
	{
		return transform.Cast<Transform>().Where(child => child.gameObject.activeSelf).SelectMany(child => child.GetComponents<T>());
	}

	public static IEnumerable<Transform> FindInDirectChildren(this Transform transform, string name)
	{
		return transform.Cast<Transform>().Where(child => child.name == name);
	}

	/// <summary>
	/// Puts the transform back at its parent's origin, unrotated and unscaled.
	/// </summary>
	public static void ResetLocalDisplacement(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}
}
