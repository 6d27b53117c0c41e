using System;
using Assets.Scripts.Objects;

/// <summary>
/// A gold offer: a player offer that is dropped from the shop once the player owns all its items.
/// </summary>
[Serializable]
public class FE_PlayerOffers : PlayerOffers
{
	/// <summary>Set once the player owns every item of the offer.</summary>
	public bool noAvailableUnlockables;
}
