using System;

/// <summary>The player's PlayFab currencies: its experience.</summary>
[Serializable]
public class PlayerCurrencyData
{
    public long xp;
}
