using System.Collections.Generic;

public partial class MallPackage
{
    /// <summary>The mall's data for every player, and the player's own.</summary>
    public MallTitleData MallTitleData;
    public MallUserData MallPlayerData;
}

public partial class LostAndFound
{
    /// <summary>The lost and found's items.</summary>
    public List<LostAndFoundItem> Items = new List<LostAndFoundItem>();
}

public partial class MallWarp
{
    /// <summary>The mall location the warp leads to.</summary>
    public PlayerMallLocation GetDestination() => new PlayerMallLocation(floor, location, LobbyManager.MallScenePrefix);
}
