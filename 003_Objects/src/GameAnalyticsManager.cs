using GameAnalyticsSDK;

/// <summary>Reports what the player does in the game to the analytics, such as each task minigame played.</summary>
public class GameAnalyticsManager
{
    public static readonly GameAnalyticsManager Instance = new GameAnalyticsManager();

    /// <summary>A task minigame was played, in the room given.</summary>
    public void Track_Task_Minigame(string task, string room) => GameAnalytics.NewDesignEvent("Task:Minigame:" + room + ":" + task);
}
