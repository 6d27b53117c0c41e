using TMPro;
using UnityEngine;

/// <summary>The game's main font, put on the texts of a part of the UI when it changes.</summary>
public class FontHandler : MonoBehaviour
{
	public static FontHandler MainInstance => StaticInstanceHandler<FontHandler>.Instance;

	public TMP_FontAsset mainFont;

	/// <summary>Every text under the transform takes the main font (when one is set).</summary>
	public void UpdateFonts(Transform root)
	{
		if (mainFont == null || root == null)
			return;
		foreach (TMP_Text text in root.GetComponentsInChildren<TMP_Text>(true))
			text.font = mainFont;
	}
}
