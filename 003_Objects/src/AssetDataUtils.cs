using UnityEngine;

/// <summary>The game's cosmetic assets by their identifiers.</summary>
public static class AssetDataUtils
{
    /// <summary>The clothing prefab of that identifier (Resources/Cosmetics/Clothing/id); null when there is none.</summary>
    public static GameObject GetClothingByIdentifier(string identifier) =>
        Resources.Load<GameObject>("Cosmetics/Clothing/" + identifier);
}
