namespace Handlers.MenuSceneHandlers
{
    public partial class DailyUnlockRewardHandler
    {
        /// <summary>The key of the reward the slot shows.</summary>
        public string rewardType;
    }
}
