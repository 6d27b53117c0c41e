using Handlers.GameHandlers.PlayerHandlers;

/// <summary>
/// The lobby's room: how many players it holds out of how many it takes.
/// </summary>
public partial class LobbyManager : Singleton<LobbyManager>
{
    public int maxPlayers = 16;

    public string PlayerCountText => $"{PlayerController.ALL_PLAYERS.Count}/{maxPlayers}";
}
