public partial class FirebaseManager
{
    /// <summary>The signed-in player's data.</summary>
    public PlayerData PlayerData => PlayerDataManager.playerData;
}
