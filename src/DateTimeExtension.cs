/*
 * Formats dates with the current locale's short date pattern for display, or as a fixed pattern
 * for file names.
 */
using System.Globalization;

using CYTATOR.Syverio;


// ReSharper disable once HollowTypeName
public static class DateTimeExtension
{
	public static string ToFormatedString(this System.DateTime dateTime)
	{
		CultureInfo culture = new CultureInfo(I18n.CurrentLocale.ToLanguageName());

		return dateTime.ToString("d", culture);
	}

	public static string ToFormatedFileName(this System.DateTime dt)
	{
		// Produces year-month-day-hour, then a literal h, then minutes, using no slashes or
		// colons.
		return dt.ToString("yyyy-MM-dd-HH'h'mm");
	}
}
