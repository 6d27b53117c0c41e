using System;
using I2.Loc;

public static partial class Utils
{
	/// <summary>A time left in the current language, from its largest unit: days and hours, hours and minutes, or minutes and seconds.</summary>
	public static string GetDateTimeTranslation(TimeSpan time)
	{
		if (time < TimeSpan.Zero)
		{
			time = TimeSpan.Zero;
		}
		string d = LocalizationManager.GetTranslation("days_short");
		string h = LocalizationManager.GetTranslation("hours_short");
		string m = LocalizationManager.GetTranslation("minutes_short");
		string s = LocalizationManager.GetTranslation("seconds_short");
		if (time.Days > 0)
		{
			return time.Days + d + " " + time.Hours + h;
		}
		if (time.Hours > 0)
		{
			return time.Hours + h + " " + time.Minutes + m;
		}
		return time.Minutes + m + " " + time.Seconds + s;
	}
}
