using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>
/// The prize panel's selected prize card, and the tier art its cards draw with.
/// </summary>
public partial class ClawMachinePrizePanel
{
	[Header("Tiers")]
	[SerializeField]
	private Utilities.SerializableDictionary<EUnlockableTier, Sprite> tierBanners = new Utilities.SerializableDictionary<EUnlockableTier, Sprite>();

	[SerializeField]
	private Utilities.SerializableDictionary<EUnlockableTier, GameObject> tierGlows = new Utilities.SerializableDictionary<EUnlockableTier, GameObject>();

	[SerializeField]
	private TMPro.TMP_Text selectedCountText;

	private ClawMachinePrizeUI selectedUnlockableUI;

	public Sprite GetTierBannerByTier(EUnlockableTier tier) => tierBanners.TryGetValue(tier, out Sprite banner) ? banner : null;

	/// <summary>The tier's glow prefab; a blank glow where the tier has none.</summary>
	public GameObject GetTierGlowByTier(EUnlockableTier tier) => tierGlows.TryGetValue(tier, out GameObject glow) && glow != null ? glow : new GameObject("Glow");

	public ClawMachinePrizeUI GetSelectedUnlockableUI() => selectedUnlockableUI;

	/// <summary>Selects the card, and previews its prize.</summary>
	public void SetSelectedUnlockableUI(ClawMachinePrizeUI prize)
	{
		selectedUnlockableUI = prize;
		if (prize != null)
			SelectUnlockable(prize.UnlockableInfo);
	}

	/// <summary>Shows how many prizes are selected (one or none).</summary>
	public void UpdateSelectedCount()
	{
		if (selectedCountText != null)
			selectedCountText.text = (selectedUnlockableUI != null ? 1 : 0).ToString();
	}
}
