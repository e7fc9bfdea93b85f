/*
 * Lets a KeyValuePair be deconstructed into two variables, as in foreach (var (key, value) in
 * dictionary).
 */
using System.Collections.Generic;


// ReSharper disable once HollowTypeName
public static class KeyValuePairExtension
{
	public static void Deconstruct<TKey, TValue>(
		this KeyValuePair<TKey, TValue> keyValuePair,
		out TKey key, out TValue value)
	{
		key = keyValuePair.Key;
		value = keyValuePair.Value;
	}
}
