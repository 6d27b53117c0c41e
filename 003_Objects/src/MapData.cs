/// <summary>
/// A map as a game is played on it: its map and the game mode played.
/// </summary>
public partial class MapData
{
    public EMap Map = EMap.None;

    public EGameMode Gamemode = EGameMode.None;
}
