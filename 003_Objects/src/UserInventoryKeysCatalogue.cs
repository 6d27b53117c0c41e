/// <summary>
/// The prefixes of the player's inventory keys, one a kind of unlockable: a key is the prefix followed
/// by the item's own key (e.g. "cards_3").
/// </summary>
public static class UserInventoryKeysCatalogue
{
	/// <summary>The prefix of the unlockable type with the given number.</summary>
	public static string GetUserInventoryKeyById(int id)
	{
		return ((BaseUnlockablePrefabHandler.UnlockableType)id).ToString().ToLowerInvariant() + "_";
	}
}
