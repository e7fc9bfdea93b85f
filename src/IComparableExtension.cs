/*
 * Tests whether a value lies in the closed range from min to max, with both bounds included.
 */
using System;
using System.Runtime.CompilerServices;


// ReSharper disable once HollowTypeName
public static class IComparableExtension
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsBetween<T>(this IComparable<T> value, T min, T max)
	{
		return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
	}
}
