using UnityEngine;

/// <summary>The shop's hat items as the chat shows them.</summary>
public static class ShopHatsHandler
{
    /// <summary>The sprite of the hat item of that id, with its sprite data; null (and blank data) when it has none.</summary>
    public static Sprite GetHatSprite(string id, out UnlockableGlobalData globalData)
    {
        globalData = UnlockersGlobalManager.GetSpriteUnlockerData(id, out _);
        return globalData.sprite;
    }
}
