using UnityEngine;

/// <summary>The shop's card items as the chat shows them.</summary>
public static class ShopCardHandler
{
    /// <summary>The sprite of the card item of that id, with its sprite data; null (and blank data) when it has none.</summary>
    public static Sprite GetCardSprite(string id, out UnlockableGlobalData globalData)
    {
        globalData = UnlockersGlobalManager.GetSpriteUnlockerData(id, out _);
        return globalData.sprite;
    }
}
