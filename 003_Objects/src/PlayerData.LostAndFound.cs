using System.Collections.Generic;

public partial class PlayerData
{
    /// <summary>The player's saved data.</summary>
    public static PlayerData Instance => PlayerDataManager.playerData;

    /// <summary>The lost and found items the player picked up.</summary>
    public HashSet<string> pickedUpLostAndFound = new HashSet<string>();

    public bool IsLostAndFoundPickedUp(string itemId) => pickedUpLostAndFound.Contains(itemId);
}
