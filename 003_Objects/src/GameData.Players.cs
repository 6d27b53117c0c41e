using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

public partial class GameData
{
    /// <summary>The game data of the running match.</summary>
    public static GameData Instance { get; } = new GameData();

    /// <summary>The local player's record; null before it has spawned.</summary>
    public PlayerData LocalPlayer => PlayableEntity.Instance != null ? PlayableEntity.Instance.Data : null;

    /// <summary>The record of the player with that id; null when no such player plays.</summary>
    public PlayerData GetPlayerById(string playerId) =>
        PlayableEntity.TryGetEntity(playerId, out PlayableEntity entity) ? entity.Data : null;
}
