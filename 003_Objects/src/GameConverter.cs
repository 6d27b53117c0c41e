/// <summary>Turns one of the game's kinds into another.</summary>
public static class GameConverter
{
    /// <summary>The special mission a clear of the stack game at the difficulty counts towards.</summary>
    public static SpecialMissionType ConvertStackCoinRushDifficultyTypeToSpecialMissionType(StackCoinRushDifficultyType difficulty) => difficulty switch
    {
        StackCoinRushDifficultyType.Easy => SpecialMissionType.StackCoinRushEasy,
        StackCoinRushDifficultyType.Normal => SpecialMissionType.StackCoinRushNormal,
        _ => SpecialMissionType.StackCoinRushHard
    };
}
