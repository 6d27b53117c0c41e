using System;

/// <summary>
/// What a gacha prize is: the theme of the machine it comes from, and its kind of unlockable.
/// </summary>
[Serializable]
public class GachaPrizeInfo
{
	public string theme = string.Empty;

	public Type type = typeof(Objects.GachaPet);
}
