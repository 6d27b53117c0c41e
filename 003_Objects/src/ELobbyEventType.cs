/// <summary>
/// The values of ELobbyEventType that TasksHandler.cs name.
/// </summary>
public enum ELobbyEventType
{
    ApriloryHouse,
    MonsterMasher
}
