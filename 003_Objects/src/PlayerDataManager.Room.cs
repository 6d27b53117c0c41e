public static partial class PlayerDataManager
{
    /// <summary>The local player's saved data.</summary>
    public static PlayerData PlayerData => playerData;
}
