using System.Globalization;

/// <summary>
/// The culture the lounge's texts are shown in: the one of the game's current language.
/// </summary>
public class CsLocByCulture
{
	public static CsLocByCulture instance { get; } = new CsLocByCulture();

	public CultureInfo currentCulture => CultureInfo.CurrentUICulture;
}
