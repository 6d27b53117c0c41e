/// <summary>
/// The values of ELobbyType that ModeSelectHandler.cs name.
/// </summary>
public enum ELobbyType
{
    Casual,
    Ranked
}
