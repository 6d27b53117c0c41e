namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Puts the map back as it started: its tasks and sabotages reset.</summary>
        public void ResetMap()
        {
            if (MapManager.Instance == null)
                return;
            MapManager.Instance.ResetActiveTasks();
            MapManager.Instance.SabotageReset();
        }
    }
}
