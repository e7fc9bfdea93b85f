/*
 * Reflection helpers that copy every instance field, public and non-public, from one object onto
 * another. References are assigned as they are, not cloned.
 */
using System;
using System.Reflection;

namespace CYTATOR.Syverio.Common.Reflection
{
	public static class ReflectionExtension
	{
		public static void ForceCopyFields<T>(this T source, T destination) where T : class
		{
			// The destination's runtime type is used, so the source must be an instance of that
			// type too; otherwise FieldInfo.GetValue throws.
			ForceCopyFields(source, destination, destination.GetType());
		}

		public static void ForceCopyFields(this object source, object destination, Type type)
		{
			// GetFields does not return private fields declared in base classes, so those fields
			// are not copied.
			foreach (FieldInfo fi in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.SetField | BindingFlags.SetProperty))
			{
				fi.SetValue(destination, fi.GetValue(source));
			}
		}
	}
}
