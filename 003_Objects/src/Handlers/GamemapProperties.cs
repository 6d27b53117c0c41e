namespace Handlers
{
    /// <summary>
    /// The game map picked on the menus (its index in the map list).
    /// </summary>
    public class GamemapProperties : Singleton<GamemapProperties>
    {
        public int CurrentGameMap;
    }
}
