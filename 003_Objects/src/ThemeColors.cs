using TMPro;
using UnityEngine;

/// <summary>
/// The UI theme's shared looks: the default font, read once from Resources/Fonts/Default.
/// </summary>
public static class ThemeColors
{
	private static TMP_FontAsset defaultFontAsset;

	public static TMP_FontAsset DefaultFontAsset => defaultFontAsset != null ? defaultFontAsset : defaultFontAsset = Resources.Load<TMP_FontAsset>("Fonts/Default");
}
