/// <summary>The difficulty a player picks for the role play, as the role and the room's player properties hold it.</summary>
public enum GGD_PLATFORM_DIFFICULTY
{
    EASY,
    NORMAL,
    HARD
}
