using System.Collections.Generic;

/// <summary>
/// The player's inventory as held in the database: item counts and per-item metadata, with the keys
/// changed since the last sync.
/// </summary>
public static class FirebaseDBManager
{
    public static Dictionary<string, int> playerInventory = new Dictionary<string, int>();
    public static Dictionary<string, playerDataInventoryMetaClass> playerInventoryMeta = new Dictionary<string, playerDataInventoryMetaClass>();
    public static readonly HashSet<string> InventorySyncChanges = new HashSet<string>();
    public static bool SyncQueued;

    public class playerDataInventoryMetaClass
    {
        public bool fav;
    }

    /// <summary>The player's data: the skin equipped of each kind ("hats", "clothes", "eyes", "cards"), by its id.</summary>
    public class playerDataDataClass
    {
        public Dictionary<string, int> equippableSkins = new Dictionary<string, int>();
    }

    public static playerDataDataClass playerDataData = new playerDataDataClass();

    public static void SetInventorySyncChange(string key) => InventorySyncChanges.Add(key);

    public static void QueueSync() => SyncQueued = true;
}
