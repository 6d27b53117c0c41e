using UnityEngine;

/// <summary>The shop's clothes items as the chat shows them.</summary>
public static class ShopClothesHandler
{
    /// <summary>The sprite of the clothes item of that id, with its sprite data; null (and blank data) when it has none.</summary>
    public static Sprite GetClothesSprite(string id, out UnlockableGlobalData globalData)
    {
        globalData = UnlockersGlobalManager.GetSpriteUnlockerData(id, out _);
        return globalData.sprite;
    }
}
