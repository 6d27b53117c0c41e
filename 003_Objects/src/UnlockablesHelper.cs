using Objects;

/// <summary>
/// Finds the gacha's unlockables and the slots they are worn in.
/// </summary>
public static class UnlockablesHelper
{
	/// <summary>Whether the unlockable is known and goes in a worn slot; gives the slot and the unlockable.</summary>
	public static bool IsUnlockableInEquippableSlot(string unlockableId, out int slotIndex, out UnlockableInfo unlockable)
	{
		slotIndex = -1;
		if (unlockableId == null || !Globals.Instance.allUnlockables.TryGetValue(unlockableId, out unlockable))
		{
			unlockable = null;
			return false;
		}
		slotIndex = UnlockableHelper.GetSlotIndexForType(unlockable.GetType());
		return slotIndex >= 0;
	}
}
