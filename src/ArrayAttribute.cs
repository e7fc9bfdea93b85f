/*
 * Attaches a fixed list of names to a field; the constructor stores the given array itself, not a
 * copy.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using UnityEngine;


[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
[SuppressMessage("ReSharper", "InconsistentNaming")]
public class ArrayAttribute : PropertyAttribute
{
	public readonly string[] Names;

	public ArrayAttribute(string[] names)
	{
		Names = names;
	}
}
