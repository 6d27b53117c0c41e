using System;
using System.Collections.Generic;
using Objects;

/// <summary>
/// Collects the unlockables and deposits of the rewards claimed automatically for the current pass.
/// </summary>
[Serializable]
public partial class FlightPassCurrentAutoClaims
{
	public FlightPassCurrentAutoClaims()
	{
	}

	/// <summary>Whether it holds rewards claimed for its pass.</summary>
	public bool IsValid() => CanAddReward() && ((unlockables?.Count ?? 0) + (deposits?.Count ?? 0)) > 0;

	/// <summary>The unlockable a claimed reward gave (once).</summary>
	public void AddUnlockable(string id)
	{
		if (!CanAddReward() || string.IsNullOrEmpty(id))
			return;
		unlockables ??= new List<string>();
		if (!unlockables.Contains(id))
			unlockables.Add(id);
	}

	/// <summary>A claimed reward's deposit, added to the deposits of its currency.</summary>
	public void AddDeposit(string type, int value)
	{
		if (!CanAddReward() || string.IsNullOrEmpty(type))
			return;
		deposits ??= new List<LoginBonusDeposit>();
		LoginBonusDeposit deposit = deposits.Find(d => d.currencyType == type);
		if (deposit == null)
			deposits.Add(new LoginBonusDeposit { currencyType = type, value = value });
		else
			deposit.value += value;
	}

	/// <summary>
	/// Private check that AddUnlockable and AddDeposit can use to decide whether a reward may be
	/// added.
	/// </summary>
	private bool CanAddReward() => !string.IsNullOrEmpty(Id);

	public List<string> unlockables;

	public List<LoginBonusDeposit> deposits;
}
