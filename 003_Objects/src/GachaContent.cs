using System;

/// <summary>
/// One line of a gacha festival's description: a message, or a bonus of some value.
/// </summary>
[Serializable]
public class GachaContent
{
	public EGachaContent type;

	public string message;

	public float value;

	/// <summary>The item an item-unlock line unlocks.</summary>
	public Objects.UnlockableInfo itemInfo;
}
