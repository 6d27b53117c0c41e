using System;

/// <summary>The player's gold, and how many gifts it may send a day.</summary>
[Serializable]
public class PlayerWallet
{
    public int gold;
    public int maxGiftsPerDay = 1;
}
