/*
 * Element-wise arithmetic plus copy, fill and convert helpers for arrays; each returns a new array
 * or list except Populate, which fills the given array in place.
 */
using System;
using System.Collections.Generic;


public static class ArrayExtension
{
	/// <summary>
	/// Divides each int by b in float arithmetic, so {3, 4} divided by 2 gives {1.5, 2}; a zero b
	/// yields infinities or NaN rather than an exception.
	/// </summary>
	public static float[] Divide(this int[] a, float b)
	{
		float[] result = new float[a.Length];
		for (int i = 0; i < a.Length; ++i)
		{
			result[i] = a[i] / b;
		}
		return result;
	}

	/// <summary>
	/// The result takes the shorter length, so extra elements of the longer array are ignored: {1,
	/// 2, 3} times {4, 5} gives {4, 10}.
	/// </summary>
	public static int[] Multiply(this int[] a, int[] b)
	{
		int[] result = new int[Math.Min(a.Length, b.Length)];
		for (int i = 0; i < result.Length; ++i)
		{
			result[i] = a[i] * b[i];
		}
		return result;
	}

	public static float[] Multiply(this int[] a, float[] b)
	{
		float[] result = new float[Math.Min(a.Length, b.Length)];
		for (int i = 0; i < result.Length; ++i)
		{
			result[i] = a[i] * b[i];
		}
		return result;
	}

	public static float[] Multiply(this float[] a, float[] b)
	{
		float[] result = new float[Math.Min(a.Length, b.Length)];
		for (int i = 0; i < result.Length; ++i)
		{
			result[i] = a[i] * b[i];
		}
		return result;
	}

	/// <summary>
	/// Copies element references, not the objects they point to.
	/// </summary>
	public static T[] ShallowClone<T>(this T[] array)
	{
		T[] clone = new T[array.Length];
		Array.Copy(array, clone, array.Length);
		return clone;
	}

	/// <summary>
	/// Overwrites every slot and returns the same array so calls can be chained.
	/// </summary>
	public static T[] Populate<T>(this T[] array, T value)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = value;
		}
		return array;
	}

	public static List<TOutput> ConvertAllToList<T, TOutput>(this T[] array, Converter<T, TOutput> converter)
	{
		int count = array.Length;
		List<TOutput> list = new List<TOutput>(count);
		for (int i = 0; i < count; ++i)
		{
			list.Add(converter(array[i]));
		}
		return list;
	}
}
