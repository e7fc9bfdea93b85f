/*
 * Attaches a Type to a field; the property is read-only and set once by the constructor.
 */
using System;

using UnityEngine;


[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class TypeConstraintAttribute : PropertyAttribute
{
	public Type Type { get; }

	public TypeConstraintAttribute(Type type)
	{
		Type = type;
	}
}
