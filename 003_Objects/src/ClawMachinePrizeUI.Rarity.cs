using System.Collections.Generic;
using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>
/// The rarity art every prize card draws from, read once from Resources/ClawMachine/Rarity, and what
/// the prize list sorts a card by.
/// </summary>
public partial class ClawMachinePrizeUI
{
	/// <summary>The rarity pictures and title colours, by tier; the random-prize pictures and tier backgrounds, by prize tier.</summary>
	public static readonly Dictionary<EUnlockableTier, Sprite> RARITY_SPRITES = LoadByTier("Tiers");

	public static readonly Dictionary<EUnlockableTier, Color> RARITY_TITLE_COLORS = new Dictionary<EUnlockableTier, Color>
	{
		{ EUnlockableTier.Common, Color.white },
		{ EUnlockableTier.Uncommon, new Color(0.4f, 0.9f, 0.4f) },
		{ EUnlockableTier.Rare, new Color(0.3f, 0.6f, 1f) },
		{ EUnlockableTier.UltraRare, new Color(0.7f, 0.4f, 1f) },
		{ EUnlockableTier.Epic, new Color(1f, 0.4f, 0.8f) },
		{ EUnlockableTier.Legendary, new Color(1f, 0.8f, 0.2f) },
		{ EUnlockableTier.Exotic, new Color(1f, 0.5f, 0.2f) },
		{ EUnlockableTier.Event, new Color(0.2f, 0.9f, 0.9f) }
	};

	public static readonly Sprite[] RARITY_RANDOM_SPRITES = Resources.LoadAll<Sprite>("ClawMachine/Rarity/Random");

	public static readonly Sprite[] RARITY_COLORS = Resources.LoadAll<Sprite>("ClawMachine/Rarity/Backgrounds");

	/// <summary>What the card's prize is (a cosmetic, coins...), its tier, its weight and its text, for sorting.</summary>
	public EClawMachinePrizeType prizeType;

	public int prizeTier;

	public float equippedPercentage;

	public string prizeText = string.Empty;

	private static Dictionary<EUnlockableTier, Sprite> LoadByTier(string folder)
	{
		var sprites = new Dictionary<EUnlockableTier, Sprite>();
		foreach (Sprite sprite in Resources.LoadAll<Sprite>("ClawMachine/Rarity/" + folder))
		{
			if (System.Enum.TryParse(sprite.name, true, out EUnlockableTier tier))
			{
				sprites[tier] = sprite;
			}
		}
		return sprites;
	}

	/// <summary>Lets the card go: its glow and selection are taken off.</summary>
	public void UnInitialize()
	{
		if (this.glow != null)
		{
			Destroy(this.glow);
			this.glow = null;
		}
		this.checkmark.SetActive(false);
		this.unlockableInfo = null;
	}
}
