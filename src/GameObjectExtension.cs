/*
 * GameObject-level versions of the component helpers, plus reparenting, activation shortcuts, and
 * destruction that works both in play mode and in the editor. Child searches delegate to Transform
 * extensions.
 */
using System.Collections.Generic;

using UnityEngine;


public static class GameObjectExtension
{
	public static T GetAddComponent<T>(this GameObject gameObject) where T : Component
	{
		// Returns the existing component of type T if present, otherwise adds one.
		return gameObject.TryGetComponent(out T result) ? result : gameObject.AddComponent<T>();
	}

	public static IEnumerable<T> GetComponentsInDirectChildren<T>(this GameObject gameObject) where T : Component
	{
		return gameObject.transform.GetComponentsInDirectChildren<T>();
	}

	public static IEnumerable<T> GetComponentsInDirectActiveChildren<T>(this GameObject gameObject) where T : Component
	{
		return gameObject.transform.GetComponentsInDirectActiveChildren<T>();
	}

	public static IEnumerable<Transform> FindInDirectChildren(this GameObject gameObject, string name)
	{
		return gameObject.transform.FindInDirectChildren(name);
	}

	public static void SetParent(this GameObject gameObject, Transform parent)
	{
		gameObject.transform.SetParent(parent);
		// Called after SetParent, so it acts on the local values relative to the new parent.
		gameObject.transform.ResetLocalDisplacement();
	}

	public static void Activate(this GameObject gameObject)
	{
		gameObject.SetActive(true);
	}

	public static void Deactivate(this GameObject gameObject)
	{
		gameObject.SetActive(false);
	}

	public static void Destroy(this GameObject gameObject)
	{
		// Outside play mode Object.Destroy is not allowed in the editor, so DestroyImmediate is
		// used there; in play mode destruction is deferred to the end of the frame.
		if (!Application.isPlaying)
		{
			Object.DestroyImmediate(gameObject);
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}
}
