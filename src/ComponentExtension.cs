/*
 * Helpers on a component that act on its GameObject or transform: fetching or adding components,
 * listing components of direct children, casting and destroying.
 */
using System.Collections.Generic;

using UnityEngine;


public static class ComponentExtension
{
	public static T GetAddComponent<T>(this Component component) where T : Component
	{
		// Returns the existing component of type T if there is one, otherwise adds a new one to
		// the same GameObject.
		return component.TryGetComponent(out T result) ? result : component.gameObject.AddComponent<T>();
	}

	public static IEnumerable<T> GetComponentsInDirectChildren<T>(this Component component) where T : Component
	{
		// Delegates to the Transform extension of the same name.
		return component.transform.GetComponentsInDirectChildren<T>();
	}

	public static IEnumerable<T> GetComponentsInDirectActiveChildren<T>(this Component component) where T : Component
	{
		return component.transform.GetComponentsInDirectActiveChildren<T>();
	}

	public static T As<T>(this Component component) where T : Component
	{
		// Returns null when the component is not a T.
		return component as T;
	}

	public static void DestroyComponent(this Component component)
	{
		// Object.Destroy defers the removal until the end of the current frame.
		Object.Destroy(component);
	}

	public static void DestroyGameObject(this Component component)
	{
		Object.Destroy(component.gameObject);
	}
}
