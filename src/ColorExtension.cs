/*
 * Converts colors to and from hex strings and packed 32-bit RGBA integers, and classifies them as
 * dark or light by grayscale.
 */
using System.Runtime.CompilerServices;

using UnityEngine;


// ReSharper disable once HollowTypeName
public static class ColorExtension
{
	private const float LIGHT_DARK_LIMIT = 0.65f;

	public static Color ParseHexaColor(this string html)
	{
		// The boolean result is discarded, so a malformed string is not reported to the caller.
		ColorUtility.TryParseHtmlString(html, out Color color);
		return color;
	}

	/// <summary>
	/// Reads the value as 0xRRGGBBAA, so 0xFF000080 gives red with alpha 128; each byte cast keeps
	/// only the low 8 bits of the shifted value.
	/// </summary>
	public static Color ParseHexaColor(this uint x)
	{
		return new Color32(
			(byte)(x >> 24),
			(byte)(x >> 16),
			(byte)(x >> 8),
			(byte)x);
	}

	public static Color[] ColorsFromHexa(this uint[] hexaColors)
	{
		Color[] colors = new Color[hexaColors.Length];

		for (int i = 0; i < hexaColors.Length; ++i)
		{
			colors[i] = ParseHexaColor(hexaColors[i]);
		}

		return colors;
	}

	/// <summary>
	/// Inverse of the uint ParseHexaColor: red goes into the top byte and alpha into the lowest,
	/// after the Color32 conversion turns each channel into a byte.
	/// </summary>
	public static uint HexaColor(this Color color)
	{
		Color32 color32 = color;
		return ((uint)color32.r << 24) |
			((uint)color32.g << 16) |
			((uint)color32.b << 8) |
			(uint)color32.a;
	}

	public static string StringHexaColor(this Color color)
	{
		return ColorUtility.ToHtmlStringRGBA(color);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsDark(this Color color)
	{
		// Colors with grayscale below 0.65 count as dark; IsLight is the exact complement, so
		// every color is one or the other.
		return color.grayscale < LIGHT_DARK_LIMIT;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsLight(this Color color)
	{
		return color.grayscale >= LIGHT_DARK_LIMIT;
	}

	public static Color RandomColor()
	{
		return new Color(Random.value, Random.value, Random.value);
	}
}
