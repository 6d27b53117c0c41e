using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// The lounge's texts by key, and the font for each culture.
/// </summary>
public class IncidentDb : MonoBehaviour
{
	public static IncidentDb instance => StaticInstanceHandler<IncidentDb>.Instance;

	[SerializeField]
	private TMP_FontAsset defaultFont;

	[SerializeField]
	private Utilities.SerializableDictionary<string, TMP_FontAsset> fonts = new Utilities.SerializableDictionary<string, TMP_FontAsset>();

	/// <summary>The key's text in the current language.</summary>
	public static string get_text(string key, CultureInfo culture = null) => LocalizationManager.GetTranslation(key);

	/// <summary>The font of the culture's language; the default font where it has none.</summary>
	public TMP_FontAsset get_font(CultureInfo culture)
	{
		return culture != null && this.fonts.TryGetValue(culture.TwoLetterISOLanguageName, out TMP_FontAsset font) ? font : this.defaultFont;
	}
}
