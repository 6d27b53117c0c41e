/// <summary>
/// The values of EGameType that HootAndSeekManager.cs name.
/// </summary>
public enum EGameType
{
    GAME_TYPE_DOUBLE_CROSSHAIR,
    GAME_TYPE_NORMAL
}
