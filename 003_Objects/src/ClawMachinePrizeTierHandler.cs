/*
 * Fills one prize card in a claw-machine tier list with its percentage text, rarity sprites, a
 * completed marker and a single badge chosen from currencyDisplays. InitializePrize derives the
 * chance from the equipped weight over the banner's total weight, while InitializePrizeForLastPull
 * takes the percentage and completion state from its caller. In both, prize tier 0 shows the
 * prize's own currency or unlockable badge, tier 1 shows half the tier-2 honk amount, and higher
 * tiers show the full tier-2 amount. Owned or fully pulled unlockables have their shared
 * UnlockableInfo set to UNLOCKED with SYSTEM source.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class ClawMachinePrizeTierHandler : MonoBehaviour
{
	[System.Serializable]
	public class PrizeTierCurrencyDisplay
	{
		/// <summary>
		/// Turned on only for the one badge the card shows.
		/// </summary>
		public GameObject background;
		/// <summary>
		/// Its parent object holds the amount and is toggled separately from the background.
		/// </summary>
		public TMP_Text currencyText;
	}

	[Header("Card UI")]
	[SerializeField]
	private TMP_Text prizePercentage;
	[SerializeField]
	private Image newImage;
	[SerializeField]
	private Image randomImage;
	[SerializeField]
	private GameObject completedObj;

	[Header("Tier")]
	[SerializeField]
	private Image tierBackground;

	[Header("Currency")]
	[SerializeField]
	private Utilities.SerializableDictionary<string, PrizeTierCurrencyDisplay> currencyDisplays;

	public void InitializePrize(UnlockableBannerTier bannerTier, GachaPossiblePrize prizeTier)
	{
		prizePercentage.text = Utilities.Utilities.FormatPercentage(prizeTier.equippedPercentage / bannerTier.totalWeight);
		randomImage.sprite = ClawMachinePrizeUI.RARITY_RANDOM_SPRITES[prizeTier.prizeTier];
		tierBackground.sprite = ClawMachinePrizeUI.RARITY_COLORS[prizeTier.prizeTier];
		tierBackground.SetNativeSize();
		// Only prizes with a negative amount are checked against the owned unlockables list for
		// the completed marker.
		if (prizeTier.amount < 0)
		{
			Dictionary<string, UnlockableInfo> unlockableInfoDic = Utilities.Utilities.GetUnlockableInfoDic(prizeTier.type);
			if (unlockableInfoDic.TryGetValue(prizeTier.unlockableId, out var value) && TheBigDuck.instance.shared_gameData.UnlockablesList.Contains(value.ToString()))
			{
				value.status = UnlockableInfo.UnlockableStatus.UNLOCKED;
				value.source = UnlockableInfo.UnlockableSource.SYSTEM;
				completedObj.SetActive(true);
			}
			else
			{
				completedObj.SetActive(false);
			}
		}
		else
		{
			completedObj.SetActive(false);
		}
		switch (prizeTier.prizeTier)
		{
			case 0:
				// The type is parsed case-insensitively as a currency; an unparseable type falls
				// through to the unlockable branch below.
				if (Enum.TryParse<CurrencyTypes>(prizeTier.type, ignoreCase: true, out var currency))
				{
					if (currencyDisplays.ContainsKey(currency.ToString()))
					{
						currencyDisplays[currency.ToString()].background.SetActive(true);
						// Zero or negative amounts hide the amount text and leave only the icon.
						if (prizeTier.amount > 0)
						{
							currencyDisplays[currency.ToString()].currencyText.transform.parent.gameObject.SetActive(true);
							currencyDisplays[currency.ToString()].currencyText.text = $"{prizeTier.amount}";
						}
						else
						{
							currencyDisplays[currency.ToString()].currencyText.transform.parent.gameObject.SetActive(false);
						}
						for (CurrencyTypes currencyTypes = CurrencyTypes.HONK; currencyTypes < CurrencyTypes.SIZE; currencyTypes++)
						{
							if (currencyTypes != currency)
							{
								currencyDisplays[currencyTypes.ToString()].background.SetActive(false);
							}
						}
					}
				}
				else
				{
					foreach (var (key, display) in currencyDisplays)
					{
						// Keys are compared to the type with exact case, and a type missing from
						// currencyDisplays makes the later indexer lookups throw.
						if (key != prizeTier.type)
						{
							display.background.SetActive(false);
						}
					}
					Dictionary<string, UnlockableInfo> unlockableInfoDic = Utilities.Utilities.GetUnlockableInfoDic(prizeTier.type);
					if (unlockableInfoDic.TryGetValue(prizeTier.unlockableId, out var value))
					{
						currencyDisplays[prizeTier.type].background.SetActive(true);
						if (prizeTier.amount > 0)
						{
							currencyDisplays[prizeTier.type].currencyText.transform.parent.gameObject.SetActive(true);
							currencyDisplays[prizeTier.type].currencyText.text = $"x{prizeTier.amount}";
						}
						else
						{
							currencyDisplays[prizeTier.type].currencyText.transform.parent.gameObject.SetActive(false);
						}
						// The new badge is hidden when the unlockable is owned and its type is not
						// in the no-duplicates list, or when the banner's pull progress reaches
						// 0.99.
						if ((TheBigDuck.instance.shared_gameData.UnlockablesList.Contains(value.ToString()) && !Utilities.Utilities.GetNoDuplicatesList(prizeTier.type)) || bannerTier.pullProgress >= 0.99f)
						{
							value.status = UnlockableInfo.UnlockableStatus.UNLOCKED;
							value.source = UnlockableInfo.UnlockableSource.SYSTEM;
							newImage.gameObject.SetActive(false);
						}
					}
					else
					{
						currencyDisplays[prizeTier.type].background.SetActive(false);
					}
				}
				break;
			case 1:
				foreach (var (key, display) in currencyDisplays)
				{
					display.background.SetActive(false);
				}
				currencyDisplays[CurrencyTypes.HONK.ToString()].background.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.transform.parent.gameObject.SetActive(true);
				// Half of the tier-2 honk amount, floored, so 25 honks would show as 12.
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.text = Utilities.Utilities.FormatHonk(Mathf.FloorToInt(Utilities.Utilities.GetHonksFromTier(2) / 2));
				break;
			default:
				foreach (var (key, display) in currencyDisplays)
				{
					display.background.SetActive(false);
				}
				currencyDisplays[CurrencyTypes.HONK.ToString()].background.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.transform.parent.gameObject.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.text = Utilities.Utilities.FormatHonk(Utilities.Utilities.GetHonksFromTier(2));
				break;
		}
	}

	public void InitializePrizeForLastPull(UnlockableBannerTier bannerTier, GachaPossiblePrize prizeTier, bool completed, double percentage, bool allCompleted)
	{
		// The percentage comes straight from the caller rather than being derived from weights.
		prizePercentage.text = Utilities.Utilities.FormatPercentage(percentage);
		randomImage.sprite = ClawMachinePrizeUI.RARITY_RANDOM_SPRITES[prizeTier.prizeTier];
		tierBackground.sprite = ClawMachinePrizeUI.RARITY_COLORS[prizeTier.prizeTier];
		// The completed marker appears only for types not in the no-duplicates list.
		if (completed && !Utilities.Utilities.GetNoDuplicatesList(prizeTier.type))
		{
			completedObj.SetActive(true);
		}
		else
		{
			completedObj.SetActive(false);
		}
		switch (prizeTier.prizeTier)
		{
			case 0:
				if (Enum.TryParse<CurrencyTypes>(prizeTier.type, ignoreCase: true, out var currency))
				{
					if (currencyDisplays.ContainsKey(currency.ToString()))
					{
						currencyDisplays[currency.ToString()].background.SetActive(true);
						if (prizeTier.amount > 0)
						{
							currencyDisplays[currency.ToString()].currencyText.transform.parent.gameObject.SetActive(true);
							// When the amount text has two or more children, the first is hidden
							// and the second shown.
							if (currencyDisplays[currency.ToString()].currencyText.transform.childCount > 1)
							{
								currencyDisplays[currency.ToString()].currencyText.transform.GetChild(0).gameObject.SetActive(false);
								currencyDisplays[currency.ToString()].currencyText.transform.GetChild(1).gameObject.SetActive(true);
							}
							currencyDisplays[currency.ToString()].currencyText.text = $"{prizeTier.amount}";
						}
						else
						{
							currencyDisplays[currency.ToString()].currencyText.transform.parent.gameObject.SetActive(false);
						}
						for (CurrencyTypes currencyTypes = CurrencyTypes.HONK; currencyTypes < CurrencyTypes.SIZE; currencyTypes++)
						{
							if (currencyTypes != currency)
							{
								currencyDisplays[currencyTypes.ToString()].background.SetActive(false);
							}
						}
					}
				}
				else
				{
					foreach (var (key, display) in currencyDisplays)
					{
						if (key != prizeTier.type)
						{
							display.background.SetActive(false);
						}
					}
					Dictionary<string, UnlockableInfo> unlockableInfoDic = Utilities.Utilities.GetUnlockableInfoDic(prizeTier.type);
					if (unlockableInfoDic.TryGetValue(prizeTier.unlockableId, out var value))
					{
						currencyDisplays[prizeTier.type].background.SetActive(true);
						if (!Utilities.Utilities.GetNoDuplicatesList(prizeTier.type))
						{
							if (TheBigDuck.instance.shared_gameData.UnlockablesList.Contains(value.ToString()) || completed)
							{
								value.status = UnlockableInfo.UnlockableStatus.UNLOCKED;
								value.source = UnlockableInfo.UnlockableSource.SYSTEM;
							}
							// A completed duplicate-allowed prize shows a 0 percent chance, and
							// its new badge is hidden only once allCompleted is true.
							if (completed)
							{
								prizePercentage.text = Utilities.Utilities.FormatPercentage(0.0);
								if (allCompleted)
								{
									newImage.gameObject.SetActive(false);
								}
							}
						}
					}
					else
					{
						currencyDisplays[prizeTier.type].background.SetActive(false);
					}
				}
				break;
			case 1:
				foreach (var (key, display) in currencyDisplays)
				{
					display.background.SetActive(false);
				}
				currencyDisplays[CurrencyTypes.HONK.ToString()].background.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.transform.parent.gameObject.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.text = Utilities.Utilities.FormatHonk(Mathf.FloorToInt(Utilities.Utilities.GetHonksFromTier(2) / 2));
				break;
			default:
				foreach (var (key, display) in currencyDisplays)
				{
					display.background.SetActive(false);
				}
				currencyDisplays[CurrencyTypes.HONK.ToString()].background.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.transform.parent.gameObject.SetActive(true);
				currencyDisplays[CurrencyTypes.HONK.ToString()].currencyText.text = Utilities.Utilities.FormatHonk(Utilities.Utilities.GetHonksFromTier(2));
				break;
		}
	}
}
