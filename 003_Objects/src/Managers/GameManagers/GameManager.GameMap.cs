namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The map being played, with its rooms.</summary>
        public Schemas.GameMap currentGameMap = new Schemas.GameMap();
    }
}
