using UnityEngine;

public partial class TreasureGlyphHandler
{
	/// <summary>
	/// The treasure's animator states: the prize shown (its end or idle state), and the chest
	/// opening and closing.
	/// </summary>
	public enum AnimationState
	{
		None,
		Yellow,
		Purple,
		Vials,
		Skeletons,
		Mushroom,
		FrankenTotem,
		XPBoost,
		Open,
		Close
	}

	/// <summary>Plays the chest's state (Open, Close...) on the treasure's animator.</summary>
	public void PlayAnimation(AnimationState state) => treasureAnimator.Play(state.ToString());

	/// <summary>Shows the underground chest of a currency, at its layer (none when below 0).</summary>
	public void ConfigureUndergroundChest(string currencyKey, int layer, bool idleStay)
	{
		ShowCurrency(currencyKey, layer >= 0 ? $"Layer {layer + 1}" : string.Empty, idleStay);
	}

	/// <summary>Shows the treasure of a day (0 is the first), with its currency when showCurrency.</summary>
	public void ConfigureDayTreasure(string currencyKey, int day, bool idleStay, bool showCurrency)
	{
		ShowCurrency(currencyKey, $"Day {day + 1}", idleStay);
		currencyContainer.SetActive(showCurrency);
	}

	/// <summary>Shows the reward's amount: shadow dollars or gold, plus its bonus.</summary>
	public void SetRewards(bool shadowDollars, int reward, int bonus)
	{
		currencyCount.text = (reward + bonus).ToString();
		treasureAnimator.SetInteger("EndState", (int)(shadowDollars ? AnimationState.Purple : AnimationState.Yellow));
	}

	private void ShowCurrency(string currencyKey, string label, bool idleStay)
	{
		currencyContainer.SetActive(true);
		unlockableContainer.SetActive(false);
		xpContainer.SetActive(false);
		currencyCount.text = label;

		AnimationState state = currencyKey switch
		{
			WalletCurrency.gold => AnimationState.Yellow,
			WalletCurrency.shadowDollars => AnimationState.Purple,
			_ => AnimationState.Vials
		};
		treasureAnimator.SetInteger(idleStay ? "IdleState" : "EndState", (int)state);
	}
}
