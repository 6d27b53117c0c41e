/// <summary>
/// Where the game client is: not in a room, in a lobby, or in a game.
/// </summary>
public enum EClientGameState
{
    Offline,
    InLobby,
    InGame
}
