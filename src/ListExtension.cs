/*
 * Grows a List's capacity or count, and converts a list to an array through a converter.
 */
using System;
using System.Collections.Generic;


// ReSharper disable once HollowTypeName
public static class ListExtension
{
	public static void EnsureCapacity<T>(this List<T> list, int capacity)
	{
		// Capacity is only ever raised here, never lowered.
		if (list.Capacity < capacity)
		{
			list.Capacity = capacity;
		}
	}

	public static void EnsureCount<T>(this List<T> list, int count)
	{
		list.EnsureCapacity(count);
		// Pads with default(T) up to count; a list that is already that long or longer is left
		// unchanged.
		for (int i = list.Count; i < count; ++i)
		{
			list.Add(default(T));
		}
	}

	public static TOutput[] ConvertAllToArray<T, TOutput>(this List<T> list, Converter<T, TOutput> converter)
	{
		int count = list.Count;
		// The array has exactly the list's count, in the same order.
		TOutput[] array = new TOutput[count];
		for (int i = 0; i < count; ++i)
		{
			array[i] = converter(list[i]);
		}
		return array;
	}
}
