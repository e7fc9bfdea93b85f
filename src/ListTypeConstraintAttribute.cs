/*
 * A variant of TypeConstraintAttribute with identical data, giving list fields a distinct
 * attribute type.
 */
using System;


[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public sealed class ListTypeConstraintAttribute : TypeConstraintAttribute
{
	public ListTypeConstraintAttribute(Type type) : base(type) { }
}
