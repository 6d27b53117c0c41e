using System;
using UnityEngine;

/// <summary>The player's coins, kept on the device.</summary>
public static class EconomyManager
{
    private const string COINS_KEY = "EconomyCoins";

    /// <summary>Raised with the new balance when coins are added.</summary>
    public static event Action<int> CoinsChanged;

    public static int Coins => PlayerPrefs.GetInt(COINS_KEY, 0);

    public static void AddCoins(int amount)
    {
        PlayerPrefs.SetInt(COINS_KEY, Coins + amount);
        CoinsChanged?.Invoke(Coins);
    }
}
