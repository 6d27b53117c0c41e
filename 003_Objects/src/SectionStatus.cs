/// <summary>
/// The collection section the player looks at: which of its collectables they have unlocked, read from
/// the player's inventory (a key held at least once).
/// </summary>
public class SectionStatus
{
	public bool HasCollectableKeyBeenUnlocked(string key, out bool unlocked)
	{
		unlocked = key != null && FirebaseDBManager.playerInventory.TryGetValue(key, out int count) && count > 0;
		return unlocked;
	}
}
