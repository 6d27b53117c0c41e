/// <summary>
/// The ad service's manager. No ad network is reachable here, so no ad is ever shown: the
/// minigame ad spot only keeps its own state.
/// </summary>
public class IronSourceManager : Singleton<IronSourceManager>
{
    public MinigameAdSpawner MinigameAdSpawner { get; } = new MinigameAdSpawner();
}

/// <summary>The ad spot shown beside a minigame: its countdown and whether it shows.</summary>
public class MinigameAdSpawner
{
    public bool IsInitialized { get; private set; }
    public bool IsShown { get; private set; }
    public int Updates { get; private set; }

    public void Init() => IsInitialized = true;

    /// <summary>Shows the spot when an ad is loaded; none ever is here.</summary>
    public void UpdateUI()
    {
        Updates++;
        IsShown = false;
    }

    public void Hide() => IsShown = false;

    /// <summary>Hides the spot because the player moved.</summary>
    public void HideWithPlayerMove() => Hide();

    public void Reset()
    {
        Updates = 0;
        IsShown = false;
    }
}
