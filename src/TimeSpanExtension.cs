using System;


// ReSharper disable once HollowTypeName
public static class TimeSpanExtension
{
	public const string Zero = "00:00:000";

	/// <summary>
	/// Converts to string formatted as {hours:}:{minutes}:{seconds}:{milliseconds}
	/// </summary>
	public static string ToFormattedString(this TimeSpan t)
	{
		if (t.Hours < 1)
		{
			return $"{t.Minutes:D2}m:{t.Seconds:D2}s:{t.Milliseconds:D3}ms";
		}
		return $"{t.Hours:D2}h:{t.Minutes:D2}m:{t.Seconds:D2}s:{t.Milliseconds:D3}ms";
	}

	/// <summary>
	/// Converts to string formatted as {hours:}:{minutes}:{seconds}:{milliseconds}
	/// </summary>
	public static string ToFormatedChronoString(this TimeSpan t)
	{
		if (t.Hours < 1)
		{
			return $"{t.Minutes:D2}:{t.Seconds:D2}:{t.Milliseconds:D3}";
		}
		return $"{t.Hours:D2}:{t.Minutes:D2}:{t.Seconds:D2}:{t.Milliseconds:D3}";
	}

	/// <summary>
	/// Converts to string formatted as {hours:}:{minutes}:{seconds}
	/// </summary>
	public static string ToStringMinutesSeconds(this TimeSpan t)
	{
		if (t.Hours != 0)
		{
			return t.ToFormatedChronoString();
		}
		return $"{t.Minutes:F0}m:{t.Seconds:D2}s";
	}

	/// <summary>
	/// Converts to string formatted as milliseconds
	/// </summary>
	public static string FromSecondsToMilliseconds(this TimeSpan t)
	{
		return $"{t.TotalMilliseconds:F0} ms";
	}
}
