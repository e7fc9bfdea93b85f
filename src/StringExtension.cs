using System;
using System.Collections.Generic;
using System.Linq;


// ReSharper disable once HollowTypeName
public static class StringExtension
{
	public static IEnumerable<int> AllIndexesOf(this string @string, string subString)
	{
		if (string.IsNullOrEmpty(subString))
		{
			throw new ArgumentException("The string to find must not be empty", "subString");
		}

		int index = 0;
		while (true)
		{
			index = @string.IndexOf(subString, index);
			if (index == -1)
			{
				yield break;
			}
			yield return index;
			index += subString.Length;
		}
	}

	public static string NicifyObjectName(this string @string)
	{
		// Remove standard prefixes
		if (@string.StartsWith("m_") || @string.StartsWith("p_"))
		{
			@string = @string.Substring(2);
		}
		else if (@string.StartsWith("_"))
		{
			@string = @string.Substring(1);
		}

		// Add underscores before capital letters
		@string = string.Join("", @string.Select(c => char.IsUpper(c) ? "_" + c : c.ToString()));

		// Replace underscores with spaces and capitalize each word
		@string = string.Join(" ", @string.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Select(s => char.IsLower(s[0]) ? char.ToUpper(s[0]) + s.Substring(1) : s));

		return @string;
	}

	public static string Remove(this string @string, char[] chars)
	{
		return new string(@string.Where(c => !chars.Contains(c)).ToArray());
	}

	/// <summary>
	/// The translation of this key, with the arguments filled in.
	/// </summary>
	public static string Tr(this string key, params object[] args)
	{
		return CYTATOR.Syverio.I18n.Tr(key, args);
	}
}
