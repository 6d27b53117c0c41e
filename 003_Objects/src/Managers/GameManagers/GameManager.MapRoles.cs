namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The map manager of the map in play.</summary>
        public MapManager MapManager => MapManager.Instance;
    }
}
