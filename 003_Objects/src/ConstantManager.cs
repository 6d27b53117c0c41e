using TMPro;
using UnityEngine;

/// <summary>The UI's shared constants: sounds, colours, fonts and formats.</summary>
public static class ConstantManager
{
	/// <summary>The UI's shared references (the select sound is loaded from "UISounds/select").</summary>
	public static class UICommonSerializeReferences
	{
		public static AudioClip SelectSFX => Resources.Load<AudioClip>("UISounds/select");

		/// <summary>How a local time is written, e.g. "HH:mm".</summary>
		public static string TimeFormatNotFromUTC = "HH:mm";

		public static Color BattlePassPremiumColor = new Color(1f, 0.78f, 0.2f);

		public static Color BattlePassLabelColor = Color.white;

		public static TMP_FontAsset BattlePassFont;

		public static float BattlePassFontScale = 1f;
	}
}
