using System;

/// <summary>
/// The signed-in player's account (name and session token) and its currency totals; setting a
/// total tells the resource manager's listeners.
/// </summary>
[Serializable]
public class PlayerInformation
{
    public string Username;
    public string Token;

    public int Gold { get; private set; }
    public int Rubies { get; private set; }
    public int Stars { get; private set; }
    public int MissionResource { get; private set; }

    public void SetTotalGold(int total) => Set(() => Gold = total);

    public void SetTotalRubies(int total) => Set(() => Rubies = total);

    public void SetTotalStars(int total) => Set(() => Stars = total);

    public void SetTotalMissionResources(int total) => Set(() => MissionResource = total);

    private static void Set(Action change)
    {
        change();
        ResourceManager.NotifySharedResourceUpdated();
    }
}
