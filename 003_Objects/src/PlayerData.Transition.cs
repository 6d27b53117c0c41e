using UnityEngine;

/// <summary>The player's data as the transition screens read it: its best rank, its game's data, its character and the eggs it gained.</summary>
public partial class PlayerData
{
    /// <summary>The best rank the player reached.</summary>
    public int highestRankAchieved;

    /// <summary>The eggs the player gained over its games.</summary>
    public int eggsGained;

    /// <summary>Why the eggs were last settled.</summary>
    [System.NonSerialized] public string lastEggsReason;

    /// <summary>The local player's data of the game played.</summary>
    [Newtonsoft.Json.JsonIgnore]
    public LocalPlayerData localPlayerData => LocalPlayerData.Instance;

    /// <summary>The local player's character (its object), or null before it spawned.</summary>
    [Newtonsoft.Json.JsonIgnore]
    public GameObject character =>
        Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance != null ? Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance.gameObject : null;

    /// <summary>Settles the game's eggs (the pending ones are gained) for the reason given.</summary>
    public void GainEggs(string reason)
    {
        lastEggsReason = reason;
        eggsGained += localPlayerData.inGameData.eggsToAdd;
        localPlayerData.inGameData.eggsToAdd = 0;
    }
}
