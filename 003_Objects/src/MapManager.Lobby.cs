/// <summary>
/// The lobby's game mode and the level loaded with it.
/// </summary>
public abstract partial class MapManager
{
    public enum GameMode
    {
        DEFAULT,
        TUTORIAL,
        EVENT,
        RACE,
        SCAVENGER,
        MUSEUM,
        TOWER,
        TOWERSIDE,
        MYSTERY
    }

    public static GameMode CURRENT_MODE = GameMode.DEFAULT;

    public static LobbyLevelData CurrentlyLoadedLevel => LobbyLevelData.Instance;
}
