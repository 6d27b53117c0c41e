namespace Handlers.MenuSceneHandlers
{
    public partial class DailyLoginManager
    {
        /// <summary>The player's resources changed: the open reward panel shows them again.</summary>
        private void OnResourceUpdated()
        {
            if (isActiveAndEnabled) UpdateDailyRewardPanel();
        }
    }
}
