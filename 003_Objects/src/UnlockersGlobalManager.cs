using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprite data of the sprite-drawn unlockables: per item by uniqueName, and a default per type and slot.
/// </summary>
public static class UnlockersGlobalManager
{
    public static readonly Dictionary<string, UnlockableGlobalData> SpriteUnlockers = new Dictionary<string, UnlockableGlobalData>();
    public static readonly Dictionary<(int type, int slot), UnlockableGlobalData> DefaultSpriteUnlockers = new Dictionary<(int type, int slot), UnlockableGlobalData>();

    public static bool IsSpriteUnlocker(BaseUnlockablePrefabHandler.UnlockableType type)
    {
        foreach (var data in SpriteUnlockers.Values)
            if (data.type == (int)type) return true;
        foreach (var key in DefaultSpriteUnlockers.Keys)
            if (key.type == (int)type) return true;
        return false;
    }

    /// <summary>Whether items of the type are drawn by sprite: one of its own, or a default of the type in the slot.</summary>
    public static bool IsSpriteUnlocker(BaseUnlockablePrefabHandler.UnlockableType type, int slot)
    {
        foreach (var data in SpriteUnlockers.Values)
            if (data.type == (int)type) return true;
        return DefaultSpriteUnlockers.ContainsKey(((int)type, slot));
    }

    public static Sprite GetSprite(string uniqueName) =>
        uniqueName != null && SpriteUnlockers.TryGetValue(uniqueName, out var data) ? data.sprite : null;

    public static UnlockableGlobalData GetSpriteUnlockerData(string uniqueName, out bool found)
    {
        found = uniqueName != null && SpriteUnlockers.TryGetValue(uniqueName, out var data);
        return found ? SpriteUnlockers[uniqueName] : new UnlockableGlobalData();
    }

    public static UnlockableGlobalData GetSpriteUnlockerData(int type, int slot) =>
        DefaultSpriteUnlockers.TryGetValue((type, slot), out var data) ? data : new UnlockableGlobalData { type = type };

    public static Sprite GetUnlockableDataSprite(int type, int slot) =>
        DefaultSpriteUnlockers.TryGetValue((type, slot), out var data) ? data.sprite : null;

    /// <summary>The type's default sprites by slot; null when the type has none.</summary>
    public static Dictionary<int, Sprite> GetUnlockableDataSprite(int type)
    {
        Dictionary<int, Sprite> sprites = null;
        foreach (var entry in DefaultSpriteUnlockers)
            if (entry.Key.type == type)
                (sprites ??= new Dictionary<int, Sprite>())[entry.Key.slot] = entry.Value.sprite;
        return sprites;
    }
}

/// <summary>
/// One sprite unlocker: its type, sprite and previewMode (3 keeps the aspect, 2 tiles).
/// </summary>
public class UnlockableGlobalData
{
    public int type;
    public Sprite sprite;
    public int previewMode;
}
