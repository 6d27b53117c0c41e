using System;
using System.Collections.Generic;

namespace Objects;

public partial class UserUnlockable
{
	/// <summary>The item's id.</summary>
	public string unlockableId;
	/// <summary>Milliseconds left before the item's cage can be redeemed again.</summary>
	public long timeLeft;
	/// <summary>Milliseconds left of the item's early access cage.</summary>
	public long eaTimeLeft;
	/// <summary>Whether the item's early access can still be used.</summary>
	public bool earlyAccessUsable;
	/// <summary>Whether the item may be bought again though it is owned.</summary>
	public bool doublePurchase;
	/// <summary>The item's early access cages.</summary>
	public List<Cage> eaCages;

	/// <summary>True once the early access time has run out.</summary>
	public bool isEarlyAccessTimeOver => eaTimeLeft <= 0;

	/// <summary>True while some of the item's cages are still to collect.</summary>
	public bool NewCagesAvailable => eaCages != null && eaCages.Exists(c => !c.collected);

	/// <summary>True when the item's time (from its timestamp, in ms, plus the time left) is over at now.</summary>
	public bool timeOver(DateTime now) => DateTimeOffset.FromUnixTimeMilliseconds(timestamp + timeLeft).UtcDateTime <= now;

	/// <summary>
	/// A cage the item gives, and whether it was collected.
	/// </summary>
	[Serializable]
	public class Cage
	{
		public bool collected;
	}
}
