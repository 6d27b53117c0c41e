using System;

/// <summary>
/// The mall: its data as it comes in, and moving between its rooms.
/// </summary>
public partial class LobbyManager
{
    public const string MallScenePrefix = "Mall_";

    /// <summary>Raised with the mall's new data: [0] the title data, [1] the player's (either may be null).</summary>
    public event Action<object[]> OnMallDataUpdated;

    /// <summary>The mall room the player is in; null outside the mall.</summary>
    public PlayerMallLocation CurrentMallLocation { get; private set; }

    public void RaiseMallDataUpdated(MallTitleData title, MallUserData user) => OnMallDataUpdated?.Invoke(new object[] { title, user });

    /// <summary>Moves the player to the room: its scene is loaded.</summary>
    public void LoadRoom(PlayerMallLocation room)
    {
        CurrentMallLocation = room;
        GameSceneManager.TransitionToScene($"{room.scenePrefix}{room.floor}_{room.location}");
    }
}
