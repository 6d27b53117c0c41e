using UnityEngine;

/// <summary>The shop's eyes items as the chat shows them.</summary>
public static class ShopEyesHandler
{
    /// <summary>The sprite of the eyes item of that id, with its sprite data; null (and blank data) when it has none.</summary>
    public static Sprite GetEyesSprite(string id, out UnlockableGlobalData globalData)
    {
        globalData = UnlockersGlobalManager.GetSpriteUnlockerData(id, out _);
        return globalData.sprite;
    }
}
