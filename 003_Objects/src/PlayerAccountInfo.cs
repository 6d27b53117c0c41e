using System;

/// <summary>
/// The player's account as PlayFab keeps it: its user (name and ban), its rank, and the costume
/// it wears (with the mode it is equipped for).
/// </summary>
[Serializable]
public class PlayerAccountInfo
{
    [Serializable]
    public class BanInfo
    {
        /// <summary>When the ban ends; null while the player isn't banned.</summary>
        public DateTime? EndTime;
    }

    [Serializable]
    public class UserInfo
    {
        public string Name;
        public BanInfo BanData = new BanInfo();
    }

    [Serializable]
    public class Costume
    {
        public EGameMode GamemodeInEquipment = EGameMode.Classic;
    }

    public UserInfo User = new UserInfo();
    public int AccountRank = 1;
    public Costume CostumeInfo = new Costume();
}
