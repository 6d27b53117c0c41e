using Managers.GameManagers;

/// <summary>The search-and-rescue mode: whether the local player has found its thrall yet.</summary>
public class SearchAndRescueGameMode : GameModeManager
{
    public bool localThrallFound;
}
