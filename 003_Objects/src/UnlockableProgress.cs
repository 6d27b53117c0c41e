using System;

/// <summary>
/// How far the player got with a gacha unlockable: its level (from 1).
/// </summary>
[Serializable]
public class UnlockableProgress
{
	public int level = 1;
}
