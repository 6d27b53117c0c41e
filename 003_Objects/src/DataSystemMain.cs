using UnityEngine;

/// <summary>
/// The game's data hub (DataSystemMain.I): the global settings and the player's save data, with the stage being
/// played.
/// </summary>
public class DataSystemMain : Singleton<DataSystemMain>
{
    /// <summary>The settings of the whole game.</summary>
    public GlobalSetting GlobalSetting { get; } = new GlobalSetting();

    /// <summary>The player's save data.</summary>
    public PlayerSaveDataHolder PlayerSaveDataHolder { get; } = new PlayerSaveDataHolder();
}

/// <summary>The settings of the whole game.</summary>
public class GlobalSetting
{
    /// <summary>Whether the game is shown on a mobile (handheld) display.</summary>
    public bool IsMobileDisplay => Application.isMobilePlatform;
}

/// <summary>The player's save data: the stage being played.</summary>
public class PlayerSaveDataHolder
{
    public PlayingStageDataHolder PlayingStageDataHolder { get; } = new PlayingStageDataHolder();
}

/// <summary>
/// The stage being played: which stage, at which difficulty, the stack game's difficulty, and how many times the
/// stage was cleared at the difficulty played now.
/// </summary>
public class PlayingStageDataHolder
{
    public int StageId;
    public StageDifficultyType DifficultyType;
    public StackCoinRushDifficultyType StackDifficultyType;

    /// <summary>Clears of the stage at the difficulty played now.</summary>
    public int NowDifficultyClearCount;

    /// <summary>The stage being played, with its difficulty.</summary>
    public PlayingStage GetPlayingStage() => new PlayingStage(StageId, DifficultyType);
}

/// <summary>A stage and the difficulty it is played at.</summary>
public class PlayingStage
{
    public readonly int StageId;
    public readonly StageDifficultyType DifficultyType;

    public PlayingStage(int stageId, StageDifficultyType difficultyType)
    {
        StageId = stageId;
        DifficultyType = difficultyType;
    }
}

/// <summary>The difficulties a stage is played at.</summary>
public enum StageDifficultyType
{
    Easy,
    Normal,
    Hard
}

/// <summary>The difficulties of the stack game (the coin rush).</summary>
public enum StackCoinRushDifficultyType
{
    Easy,
    Normal,
    Hard
}

/// <summary>The special missions a clear counts towards.</summary>
public enum SpecialMissionType
{
    StackCoinRushEasy,
    StackCoinRushNormal,
    StackCoinRushHard
}
