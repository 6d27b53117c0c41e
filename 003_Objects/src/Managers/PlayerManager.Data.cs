namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>The local player's saved data.</summary>
        public PlayerData GetData() => PlayerDataManager.playerData;
    }
}
