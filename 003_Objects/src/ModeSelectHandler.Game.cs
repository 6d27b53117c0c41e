using System;

public partial class ModeSelectHandler
{
    /// <summary>Raised when the game is made private or public.</summary>
    public event Action<bool> GameIsPrivateUpdated;

    /// <summary>Raised when a map is picked for the game.</summary>
    public event EventHandler<MapsData.MapBubble> MapUpdated;

    public void SetGameIsPrivate(bool isPrivate)
    {
        isPrivateGame = isPrivate;
        GameIsPrivateUpdated?.Invoke(isPrivate);
    }

    public void SelectMap(MapsData.MapBubble map) => MapUpdated?.Invoke(this, map);
}
