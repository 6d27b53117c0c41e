namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The match's stats settings.</summary>
        public static StatsHandler StatsHandler = new StatsHandler();
    }
}
