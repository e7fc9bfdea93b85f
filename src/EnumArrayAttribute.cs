/*
 * Fills the base name list with the names of the given enum type, in the order Enum.GetNames
 * returns them.
 */
using System;

using JetBrains.Annotations;


[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
[UsedImplicitly]
public sealed class EnumArrayAttribute : ArrayAttribute
{
	public EnumArrayAttribute(Type enumerationType) : base(Enum.GetNames(enumerationType)) { }
}
