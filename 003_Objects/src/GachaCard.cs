using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The face of a gacha prize card: its picture, icon, name, level banner and shades, coloured by the
/// prize's theme.
/// </summary>
public class GachaCard : MonoBehaviour
{
	public TMP_Text buddyLevel;

	public Image gachaLevel;

	public TMP_Text gachaText;

	public Image gachaImage;

	public Image gachaIcon;

	public Image gachaShade;

	public Image gachaHover;

	/// <summary>The prize the card shows, and its kind of unlockable.</summary>
	public GachaPrizeInfo prizeInfo = new GachaPrizeInfo();

	public BaseUnlockablePrefabHandler.UnlockableType unlockableType;

	/// <summary>The colours of the themes, by theme name.</summary>
	public Utilities.SerializableDictionary<string, Color> themeColors = new Utilities.SerializableDictionary<string, Color>();

	/// <summary>Takes the prize and tints the card with its theme's colour (white for a theme without one).</summary>
	public void SetUnlockableColoring(GachaPrizeInfo info)
	{
		this.prizeInfo = info;
		Color color = info != null && this.themeColors.TryGetValue(info.theme, out Color themeColor) ? themeColor : Color.white;
		if (this.gachaShade != null)
		{
			this.gachaShade.color = color;
		}
	}
}
