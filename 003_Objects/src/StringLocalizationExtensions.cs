/// <summary>
/// Text keys as translated texts.
/// </summary>
public static class StringLocalizationExtensions
{
	public static LocalizedKey AsLocalizedKey(this string key) => new LocalizedKey(key);
}
