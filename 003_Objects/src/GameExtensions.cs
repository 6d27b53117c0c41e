using System;
using System.Collections.Generic;
using Managers;

/// <summary>
/// Text helpers of the menus: countdown texts and translated texts with a fallback.
/// </summary>
public static class GameExtensions
{
	/// <summary>
	/// A countdown as "&lt;n&gt;days &lt;n&gt;hours &lt;n&gt;minutes &lt;n&gt;seconds", from the largest unit that is not zero down
	/// to the seconds (e.g. 1 h 5 s gives "1hours 0minutes 5seconds"); a time past gives "0seconds".
	/// </summary>
	public static string TimeConvertSecondsDescendingAutofill(TimeSpan time)
	{
		if (time < TimeSpan.Zero)
			time = TimeSpan.Zero;
		var parts = new List<string>();
		if (time.Days > 0)
			parts.Add(time.Days + "days");
		if (parts.Count > 0 || time.Hours > 0)
			parts.Add(time.Hours + "hours");
		if (parts.Count > 0 || time.Minutes > 0)
			parts.Add(time.Minutes + "minutes");
		parts.Add(time.Seconds + "seconds");
		return string.Join(" ", parts);
	}

	/// <summary>
	/// The key's text in the current language, or fallback when it has none.
	/// </summary>
	public static string ToLocalizeOrDefault(this string key, string fallback) => LocalizationManager.Ins.GetEntry(key, fallback);

	/// <summary>Whether two texts are the same, whatever their case.</summary>
	public static bool EqualsIgnoreCase(this string text, string other) => string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
}
