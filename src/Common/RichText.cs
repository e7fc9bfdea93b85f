using System;
using System.Text;
using CYTATOR.Syverio.Common;
using UnityEngine;

/// <summary>
/// Static helpers to help with the Unity rich text. More information:
/// https://docs.unity3d.com/Manual/StyledText.html
/// </summary>
namespace CYTATOR.Syverio.Common
{
	public static class RichText
	{
		/// <returns>The <paramref name="text"/> with the given color applied:<br/>
		/// "&lt;color=#FF0000&gt;Some Text&lt;/color&gt;"</returns>
		public static string ApplyColorTag(string text, Color color)
		{
			// ToHtmlStringRGBA gives eight hex digits, so alpha is included in the tag.
			return ApplyColorTag(text, ColorUtility.ToHtmlStringRGBA(color));
		}

		/// <remarks>Rich text format for simple colors only</remarks>
		/// <returns>The <paramref name="text"/> with the given color applied:<br/>
		/// "&lt;color=#FF0000&gt;Some Text&lt;/color&gt;"</returns>
		public static string ApplyColorTag(string text, string hexaColor)
		{
			return ApplyTag(text, "color", "#" + hexaColor);
		}

		/// <returns>All occurrences of <paramref name="match"/> in the given* <paramref name="text"/> with
		/// the given <paramref name="color"/> rich text format applied.</returns>
		public static string ApplyColorTagOnMatching(string text, string match, Color color, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
		{
			return ApplyColorTagOnMatching(text, match, ColorUtility.ToHtmlStringRGBA(color), comparison);
		}

		/// <returns>All occurrences of <paramref name="match"/> in the given** <paramref name="text"/> with
		/// the given* <paramref name="hexaColor"/> rich text format applied.</returns>
		public static string ApplyColorTagOnMatching(string text, string match, string hexaColor, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
		{
			return ApplyTagOnMatching(text, match, "color", "#" + hexaColor, comparison);
		}

		public static string ApplyTag(string text, string tag, string value = null)
		{
			// Wraps the whole text, as in "<b>text</b>", or "<color=#FF0000>text</color>" when a
			// value is given.
			return AppendTag(new StringBuilder(), text, 0, text.Length, tag, value).ToString();
		}

		/// <summary>
		/// Wraps every non-overlapping occurrence of match and copies the text between them
		/// unchanged. An empty match returns the text untouched instead of looping forever.
		/// </summary>
		public static string ApplyTagOnMatching(string text, string match, string tag, string value = null, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
		{
			StringBuilder builder = new StringBuilder();
			int matchIndex = match.Length == 0 ? -1 : text.IndexOf(match, comparison);
			int matchLessStartIndex = 0;
			while (matchIndex >= 0)
			{
				builder.Append(text, matchLessStartIndex, matchIndex - matchLessStartIndex);
				AppendTag(builder, text, matchIndex, match.Length, tag, value);
				matchLessStartIndex = matchIndex + match.Length;
				// Stops once the end is reached, so IndexOf is never called with a start index at
				// the end of the string.
				matchIndex = matchLessStartIndex == text.Length ? -1 : text.IndexOf(match, matchLessStartIndex, comparison);
			}

			// Appends whatever text follows the last match, or the whole text when there was no
			// match.
			if (matchLessStartIndex != text.Length)
			{
				builder.Append(text, matchLessStartIndex, text.Length - matchLessStartIndex);
			}

			return builder.ToString();
		}

		private static StringBuilder AppendTag(StringBuilder textBuilder, string text, int startIndex, int count, string tag, string value = null)
		{
			textBuilder.Append('<').Append(tag);
			if (value != null)
			{
				textBuilder.Append('=').Append(value);
			}

			textBuilder.Append('>').Append(text, startIndex, count).Append('<').Append('/').Append(tag).Append('>');
			return textBuilder;
		}
	}
}
