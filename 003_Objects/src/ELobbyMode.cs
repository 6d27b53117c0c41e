/// <summary>
/// The values of ELobbyMode that MapSoundHandler.cs name.
/// </summary>
public enum ELobbyMode
{
    VOTING,
    VOTINGENDED
}
