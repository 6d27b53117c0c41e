/// <summary>
/// The data of the match being played.
/// </summary>
public class MatchDataManager
{
	public static MatchDataManager instance { get; } = new MatchDataManager();

	public MatchRun currentMatchRun = new MatchRun();
}
