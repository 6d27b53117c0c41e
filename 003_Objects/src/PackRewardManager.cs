using UnityEngine;

/// <summary>
/// The reward packs: which loop pack the player has active (0 for none, 1 or 2), and the
/// underground treasures it gives after the first week, one layer deeper each time.
/// </summary>
public static class PackRewardManager
{
    /// <summary>A treasure: the currency it holds and the layer it lies at.</summary>
    public struct PackTreasurePair
    {
        public string treasureKey;
        public int layer;
    }

    /// <summary>The amounts of the treasures: gold tokens, shadow dollars.</summary>
    public const int REWARD_GTK = 1;
    public const int REWARD_SD = 50;

    private const string ActivePackKey = "activeLoopPack", LayerKey = "undergroundLayer";

    public static int GetActiveLoopPack() => PlayerPrefs.GetInt(ActivePackKey, 0);

    /// <summary>The next treasure of the pack: limiteds on even layers, shadow dollars on odd ones (the second pack starts one deeper).</summary>
    public static PackTreasurePair GetNextUndergroundTreasure(int pack)
    {
        int layer = PlayerPrefs.GetInt(LayerKey, 0) + (pack == 2 ? 1 : 0);
        PlayerPrefs.SetInt(LayerKey, PlayerPrefs.GetInt(LayerKey, 0) + 1);
        return new PackTreasurePair { treasureKey = layer % 2 == 0 ? WalletCurrency.limiteds : WalletCurrency.shadowDollars, layer = layer };
    }
}
