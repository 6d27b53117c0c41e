/*
 * Fills a reward tile for one login-bonus item and sets which animator state it ends or idles in.
 * Each Initialize overload shows only its own container (currency, unlockable or XP), fills text
 * and icon, picks an AnimationState and writes it as an int to EndState, or to IdleState when
 * idleStay is true. In the unlockable overload the name and icon are set inside callbacks, while
 * the animator value is written directly by the method.
 */
using System;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Translation;
using static BaseUnlockablePrefabHandler;

public partial class TreasureGlyphHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject currencyContainer;

	[SerializeField]
	private GameObject unlockableContainer;

	[SerializeField]
	private GameObject xpContainer;

	[SerializeField]
	private Animator treasureAnimator;

	//Currency
	[SerializeField]
	private Image currencyIcon;
	[SerializeField]
	private TextMeshProUGUI currencyCount;

	//unlockable
	[SerializeField]
	private Image unlockableIcon;
	[SerializeField]
    private TextMeshProUGUI unlockableName;

	//XP
	[SerializeField]
	private TextMeshProUGUI boostAmount;

	public void Initialize(LoginBonusDeposit deposit, Sprite currencyIconSprite, bool idleStay = false)
	{
		currencyContainer.SetActive(true);

		unlockableContainer.SetActive(false);
		xpContainer.SetActive(false);

		currencyIcon.sprite = currencyIconSprite;
		currencyCount.text = deposit.value.ToString();

		AnimationState animationPlayed = AnimationState.None;

		// The match is exact: "coins" gives Yellow, "gems" gives Purple, and any other value,
		// including null, gives Vials.
		if (deposit.currencyType == "coins")
		{
			animationPlayed = AnimationState.Yellow;
		}
		else if (deposit.currencyType == "gems")
		{
			animationPlayed = AnimationState.Purple;
		}
		else
		{
			animationPlayed = AnimationState.Vials;
		}

		if (!idleStay)
			treasureAnimator.SetInteger("EndState", (int)animationPlayed);
		else
			treasureAnimator.SetInteger("IdleState", (int)animationPlayed);
	}

	public void Initialize(LoginBonusUnlockable unlockable, bool idleStay = false)
	{
		currencyContainer.SetActive(false);

		unlockableContainer.SetActive(true);
		xpContainer.SetActive(false);

		// weeksOld up to 0 is fresh, above 0 up to 3 is medium, and above 3 is old; for example, 2
		// gives medium and 5 gives old.
		Staleness s = Staleness.fresh;
		if (unlockable.weeksOld <= 0)
			s = Staleness.fresh;
		else if (unlockable.weeksOld > 0 && unlockable.weeksOld <= 3)
			s = Staleness.medium;
		else
			s = Staleness.old;
		
		if (unlockable.type == UnlockableType.Emote)
		{
			FirebaseManager.Instance.GetAndIncrementEmoteInfo(unlockable.subType, s, (emoteInfo) =>
			{
				unlockableName.text = emoteInfo.ToString();
				// If Animation names no AvatarEmote member, TryParse fails and emote keeps the
				// enum's default value, whose sprite is then requested.
				Enum.TryParse(emoteInfo.Animation, out AssetBundlesHandler.AvatarEmote emote);
				AssetBundlesHandler.Instance.GetEmoteSprite(emote, (sprite) =>
				{
					unlockableIcon.sprite = sprite;
				});
			});
		}
		else
		{
			FirebaseManager.Instance.GetObjectVariationByUnlockFlag(unlockable.type, unlockable.flag, s, asset =>
			{
				unlockableName.text = TranslationManager.GetTranslation(asset.unfound_name);

				// Only this branch tints the name by staleness; emote names keep the color they
				// already have.
				if (s == Staleness.old)
					unlockableName.faceColor = new Color32(255, 179, 0, 255);
				else if (s == Staleness.medium)
					unlockableName.faceColor = new Color32(174, 23, 255, 255);
				else
					unlockableName.faceColor = new Color32(223, 223, 223, 255);

				AssetBundlesHandler.Instance.GetSpriteAsset(asset.icon, sprite =>
				{
					unlockableIcon.sprite = sprite;
				});
			});
		}

		AnimationState animationPlayed = AnimationState.None;

		// Animation follows the same ranges: fresh gives Skeletons after an error report, above 0
		// up to 3 weeks gives Mushroom, and older gives FrankenTotem.
		if (s == Staleness.fresh)
		{
			FirebaseManager.Instance.ReportError("Unlockable Staleness 0 (fresh)", "TreasureGlyphHandler.cs");
			//Lets fallback to the Skeletons
			animationPlayed = AnimationState.Skeletons;
		}
		else if (unlockable.weeksOld > 0 && unlockable.weeksOld <= 3)
		{
			animationPlayed = AnimationState.Mushroom;
		}
		else
		{
			animationPlayed = AnimationState.FrankenTotem;
		}

		if (!idleStay)
			treasureAnimator.SetInteger("EndState", (int)animationPlayed);
		else
			treasureAnimator.SetInteger("IdleState", (int)animationPlayed);
	}

	public void Initialize(LoginBonusXPBoost xpBoost, bool idleStay = false)
	{
		currencyContainer.SetActive(false);

		unlockableContainer.SetActive(false);
		xpContainer.SetActive(true);

		// Shows the count from GetRemainingPostBoostsTomorrow after a fixed English label.
		boostAmount.text = "Remaining tomorrow: " + xpBoost.GetRemainingPostBoostsTomorrow();

		var animationPlayed = AnimationState.XPBoost;

		if (!idleStay)
			treasureAnimator.SetInteger("EndState", (int)animationPlayed);
		else
			treasureAnimator.SetInteger("IdleState", (int)animationPlayed);
	}
}
