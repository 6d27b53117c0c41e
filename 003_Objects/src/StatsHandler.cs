/// <summary>
/// The match's stats settings: the multiplier the stats of a match are counted with (0 while none is set).
/// </summary>
public class StatsHandler
{
    public int statsMultiplier;
}
