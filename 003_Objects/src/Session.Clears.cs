using System.Collections.Generic;

/// <summary>The player's session as the stages' clears go: the session now, the stages cleared and the missions' clear counts.</summary>
public partial class Session
{
    /// <summary>The session now.</summary>
    public static Session CurrentSession { get; set; } = new Session();

    private readonly HashSet<(int, StageDifficultyType)> clearedStages = new HashSet<(int, StageDifficultyType)>();
    private readonly Dictionary<(SpecialMissionType, SpecialClearCountMissionData.ClearType), int> missionClears =
        new Dictionary<(SpecialMissionType, SpecialClearCountMissionData.ClearType), int>();

    /// <summary>Records the stage cleared at the difficulty; true when that is its first clear (its achievement is won).</summary>
    public bool CheckClearAchievement(int stageId, StageDifficultyType difficulty) => clearedStages.Add((stageId, difficulty));

    /// <summary>Counts one clear of the kind towards the mission; hands back the mission's clears so far.</summary>
    public int CheckClearMission(SpecialMissionType mission, SpecialClearCountMissionData.ClearType clearType)
    {
        missionClears.TryGetValue((mission, clearType), out int count);
        missionClears[(mission, clearType)] = ++count;
        return count;
    }
}
