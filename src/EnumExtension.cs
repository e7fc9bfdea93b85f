/*
 * Reflection helpers for enum types: translated labels taken from a TranslationAttribute on the
 * member, counts and value lists, stepping forward or backward through the values with or without
 * wrap-around, and lookup by position. Positions follow Enum.GetValues order, which sorts by
 * underlying value. The stepping methods fetch that array on every call and locate the current
 * value with Array.IndexOf.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

using CYTATOR.Syverio;


// ReSharper disable once HollowTypeName
public static class EnumExtension
{
	public static string GetTranslation<EnumType>(this EnumType source) where EnumType : struct, IConvertible, IComparable, IFormattable
	{
		TranslationAttribute translation = source.GetAttribute<EnumType, TranslationAttribute>();
		// Without a TranslationAttribute, the member name itself is used as the translation key.
		return I18n.Tr(translation == null ? source.ToString() : translation.Text);
	}

	/// <summary>
	/// Gets an attribute on an enum field value
	/// </summary>
	/// <param name="source">The enum to get the field of</param>
	/// <typeparam name="EnumType">The enum type</typeparam>
	/// <typeparam name="AttributeType">The type of the attribute you want to retrieve</typeparam>
	/// <returns>The attribute of type AttributeType that the field has</returns>
	public static AttributeType GetAttribute<EnumType, AttributeType>(this EnumType source) where EnumType : struct, IConvertible, IComparable, IFormattable where AttributeType : Attribute
	{
		// GetField finds nothing for a value that is not a single named member, such as combined
		// flags or an undeclared number, so null is returned then.
		FieldInfo fieldInfo = source.GetType().GetField(source.ToString());
		return fieldInfo == null ? null : fieldInfo.GetCustomAttribute<AttributeType>(false);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static void CheckEnumeration(Type type)
	{
		if (!type.IsEnum)
		{
			// The generic constraints also admit non-enum structs such as int, so this runtime
			// check is what rejects them.
			throw new ArgumentException(string.Format("Argument " + type.FullName + " is not an enumeration type."));
		}
	}

	public static int Count<T>() where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		return Enum.GetNames(enumerationType).Length;
	}

	public static T[] Values<T>() where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		return (T[])Enum.GetValues(enumerationType);
	}

	public static T Next<T>(this T src) where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		T[] values = (T[])Enum.GetValues(enumerationType);
		// Array.IndexOf returns -1 for an undeclared value, so the next index becomes 0 and the
		// first value is returned.
		int nextIndex = Array.IndexOf(values, src) + 1;
		// Past the last value the index wraps to the first: with values A, B, C, the Next of C is
		// A.
		return values.Length > nextIndex ? values[nextIndex] : values[0];
	}

	public static T Previous<T>(this T src) where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		T[] values = (T[])Enum.GetValues(enumerationType);
		int previousIndex = Array.IndexOf(values, src) - 1;
		// Wraps from the first value to the last; an undeclared value gives index -2 and so also
		// returns the last.
		return 0 <= previousIndex ? values[previousIndex] : values[values.Length - 1];
	}

	public static T NextUnlooped<T>(this T src) where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		T[] values = (T[])Enum.GetValues(enumerationType);
		int nextIndex = Array.IndexOf(values, src) + 1;
		// Stops at the last value instead of wrapping: with A, B, C, the NextUnlooped of C stays
		// C.
		return values.Length > nextIndex ? values[nextIndex] : values[values.Length - 1];
	}

	public static T PreviousUnlooped<T>(this T src) where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		T[] values = (T[])Enum.GetValues(enumerationType);
		int previousIndex = Array.IndexOf(values, src) - 1;
		// Stops at the first value; an undeclared source also returns the first.
		return 0 <= previousIndex ? values[previousIndex] : values[0];
	}

	public static T Value<T>(int index) where T : struct, IConvertible, IComparable, IFormattable
	{
		Type enumerationType = typeof(T);

		CheckEnumeration(enumerationType);

		// The index counts positions in GetValues order, not underlying numbers; an index outside
		// the range makes GetValue throw.
		return (T)Enum.GetValues(enumerationType).GetValue(index);
	}

	public static T First<T>() where T : struct, IConvertible, IComparable, IFormattable
	{
		return Value<T>(0);
	}

	public static T Last<T>() where T : struct, IConvertible, IComparable, IFormattable
	{
		// The position of the last value is the name count minus one.
		return Value<T>(Enum.GetNames(typeof(T)).Length - 1);
	}
}
