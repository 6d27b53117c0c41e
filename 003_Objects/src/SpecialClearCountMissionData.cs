/// <summary>A special mission counted in clears: the kinds of clear it counts.</summary>
public class SpecialClearCountMissionData
{
    /// <summary>The kinds of clear a mission counts.</summary>
    public enum ClearType
    {
        StackCoinRush
    }
}
