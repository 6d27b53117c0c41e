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

	public bool IsValid()
	{
		return default(bool);
	}

	public void AddUnlockable(string id)
	{
	}

	public void AddDeposit(string type, int value)
	{
	}

	/// <summary>
	/// Private check that AddUnlockable and AddDeposit can use to decide whether a reward may be
	/// added.
	/// </summary>
	private bool CanAddReward()
	{
		return default(bool);
	}

	public List<string> unlockables;

	public List<LoginBonusDeposit> deposits;
}
