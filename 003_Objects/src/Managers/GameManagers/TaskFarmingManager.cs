namespace Managers.GameManagers
{
    /// <summary>
    /// Manager of the Task Farming mode (EGameMode.TaskFarming, read from its name); its events module
    /// TaskFarmingEvents handles none.
    /// </summary>
    public class TaskFarmingManager : GameModeManager
    {
    }
}
