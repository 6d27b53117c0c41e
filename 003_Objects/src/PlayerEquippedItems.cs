using System;
using System.Collections.Generic;
using Objects;

/// <summary>
/// What the player wears, one unlockable a slot (a slot may be empty), and where an offer came from.
/// </summary>
[Serializable]
public class PlayerEquippedItems
{
	public const int CARRIABLE = 0;

	public const int DECAL = 1;

	public const int GARDEN_GNOME = 2;

	public const int GLOW_REED_SKIN = 3;

	public const int HELD_ITEM = 4;

	public const int JOURNAL_THEME = 5;

	public const int SLOT_COUNT = 6;

	public enum OfferSource
	{
		SHOP,
		CLAW_MACHINE
	}

	public List<UnlockableInfo> slots = new List<UnlockableInfo>(new UnlockableInfo[SLOT_COUNT]);

	/// <summary>The worn unlockables, by slot, as the source shows them.</summary>
	public List<UnlockableInfo> GetEquippedItems(OfferSource source) => this.slots;
}
