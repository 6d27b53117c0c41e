using System;

namespace Objects
{
    /// <summary>A remote player's data as sent over the network.</summary>
    [Serializable]
    public class PlayerDataDTO : PlayableEntityInfo
    {
        public string userId;
        public CosmeticsData cosmetics;
    }

    /// <summary>A team as sent over the network.</summary>
    [Serializable]
    public class TeamDTO
    {
        public int teamId;
    }

    /// <summary>The host's player data with its team.</summary>
    [Serializable]
    public class HostPlayerDataInfo : PlayableEntityInfo
    {
        public PlayerDataDTO playerDTO;
        public TeamDTO teamDTO;
    }
}
