/// <summary>The quest-points mission the player is on, if any.</summary>
public static class QPointsMissionHandler
{
    public static string CurrentMission { get; private set; }

    public static void SetMission(string mission) => CurrentMission = mission;

    public static void RemoveMission() => CurrentMission = null;
}
