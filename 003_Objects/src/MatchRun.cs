/// <summary>
/// The match being played: whether it has results, and what they are.
/// </summary>
public class MatchRun
{
	public bool hasGameResults;

	public GameResults gameResults;
}
