/*
 * Cyclic neighbour lookup, null-skipping add, swap, emptiness test and in-place move for any
 * IList.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;


// ReSharper disable once HollowTypeName
public static class IListExtension
{
	public static T GetNext<T>(this IList<T> list, T item)
	{
		int index = list.IndexOf(item);

		// An item not in the list gives default rather than an exception; for duplicate items the
		// first occurrence is used.
		if (index < 0)
		{
			return default(T);
		}

		int nextIndex = index + 1;

		// The last item wraps to index 0, so in a one-item list the item is its own next.
		return list[nextIndex >= list.Count ? 0 : nextIndex];
	}

	public static T GetPrevious<T>(this IList<T> list, T item)
	{
		int index = list.IndexOf(item);

		if (index < 0)
		{
			return default(T);
		}

		int previousIndex = index - 1;

		// The first item wraps to the last.
		return list[previousIndex < 0 ? list.Count - 1 : previousIndex];
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void AddNonNull<T>(this IList<T> list, T item)
	{
		// For non-nullable value types this test is always false, so such items are always added.
		if (item == null)
		{
			return;
		}
		list.Add(item);
	}

	public static void Swap<T>(this IList<T> list, int indexA, int indexB)
	{
		T tmp = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = tmp;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsEmpty<T>(this IList<T> list)
	{
		return list.Count == 0;
	}

	/// <summary>
	/// Move an item to the fromIndex location to the toIndex location, offseting every item inbetween to fit
	/// </summary>
	public static void MoveItem<T>(this IList<T> list, int from, int to)
	{
		// Shifts the items between from and to one step toward from, then writes the saved item at
		// to: moving index 0 to 2 in A, B, C, D gives B, C, A, D.
		T save = list[from];

		if (from < to)
		{
			for (int i = from; i < to; ++i)
			{
				list[i] = list[i + 1];
			}
		}
		else
		{
			// Moving backward shifts items up instead: moving index 3 to 1 in A, B, C, D gives A,
			// D, B, C.
			for (int i = from; i > to; --i)
			{
				list[i] = list[i - 1];
			}
		}
		list[to] = save;
	}
}
