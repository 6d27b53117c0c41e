using System.Collections.Generic;
using Objects.UI;

/// <summary>
/// The cosmetics as the store's lists index them: the head piece (a beak), the goose skin and the
/// eye patch, and the custom picks that replace them (a beak of either side, a skin, eyes).
/// </summary>
public partial class CosmeticsData
{
    public int headCosmetic;
    public int gooseCosmetic;
    public int eyePatch;

    /// <summary>The custom picks by their part ("BeakTop", "BeakBottom", "Skin", "Eyes").</summary>
    public Dictionary<string, int> customCosmetics = new Dictionary<string, int>();

    /// <summary>The index worn of the unlockable type's wearable kind.</summary>
    public int GetInt(BaseUnlockablePrefabHandler.UnlockableType type)
    {
        switch (type.GetPlayerType())
        {
            case Wearable.WearableType.Skin: return gooseCosmetic;
            case Wearable.WearableType.Eyes: return eyePatch;
            default: return headCosmetic;
        }
    }

    public bool HasBeakCustomization(BeakItem.BeakSide side) => customCosmetics.ContainsKey("Beak" + side);

    public int GetCustomIntForBeak(BeakItem.BeakSide side) => customCosmetics.TryGetValue("Beak" + side, out int index) ? index : headCosmetic;

    public bool HasSkinCustomization() => customCosmetics.ContainsKey("Skin");

    public int GetCustomIntForSkin() => customCosmetics.TryGetValue("Skin", out int index) ? index : gooseCosmetic;

    public bool HasEyeCustomization() => customCosmetics.ContainsKey("Eyes");

    public int GetCustomIntForEyes() => customCosmetics.TryGetValue("Eyes", out int index) ? index : eyePatch;
}
