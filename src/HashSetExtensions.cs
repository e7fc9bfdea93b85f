/*
 * Adds only non-null items to a set, returning false for null as well as for duplicates.
 */
using System.Collections.Generic;


public static class HashSetExtensions
{
	public static bool AddNonNull<T>(this HashSet<T> set, T item) where T : class
	{
		if (item == null)
		{
			return false;
		}
		return set.Add(item);
	}
}
