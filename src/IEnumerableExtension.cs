/*
 * Wraps single values and delegates as lazy sequences. Adds a lookup for the element after a
 * match, a last-wins dictionary builder, and a type-excluding filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


// ReSharper disable once HollowTypeName
public static class IEnumerableExtension
{
	public static IEnumerable<T> Yield<T>(this T item)
	{
		yield return item;
	}

	/// <summary>
	/// As an iterator, this runs the action only when the sequence is enumerated, and again on each
	/// enumeration; the sequence itself is empty.
	/// </summary>
	public static IEnumerable ToEnumerable(this Action action)
	{
		action();
		yield break;
	}

	public static IEnumerable<T> ToEnumerable<T>(this Func<T> func)
	{
		yield return func();
	}

	public static T NextOrFirst<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		T value = source.NextOrDefault(predicate);
		// A next element equal to default, such as 0 or null, is treated as missing, so the first
		// element is returned instead.
		if (!EqualityComparer<T>.Default.Equals(value, default(T)))
		{
			return value;
		}
		return source.FirstOrDefault();
	}

	public static T NextOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
	{
		// Skips up to the first match and takes the element after it: in 1, 2, 3 with the
		// predicate x == 2 this gives 3. With no match, or a match at the end, the result is
		// default.
		return source.SkipWhile(item => !predicate(item)).ElementAtOrDefault(1);
	}

	public static Dictionary<TKey, TSource> ToDictionaryIgnoreDuplicates<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
	{
		var dictionary = new Dictionary<TKey, TSource>();
		foreach (TSource element in source)
		{
			// The indexer overwrites, so for duplicate keys the last element wins instead of an
			// exception being thrown.
			dictionary[keySelector(element)] = element;
		}
		return dictionary;
	}

	public static IEnumerable<TSource> NotOfType<TSource, TResult>(this IEnumerable<TSource> source) where TResult : TSource
	{
		// Null elements are dropped as well, because t is object is false for null.
		return source.Where(t => t is object && !(t is TResult));
	}
}
