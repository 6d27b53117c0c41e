using System.Collections.Generic;

/// <summary>
/// The card game's status: the evidence items the players hold, and the results of the games played.
/// </summary>
public class StatusManager
{
	public static StatusManager instance { get; } = new StatusManager();

	public static List<AmazonEvidence> evidenceItems = new List<AmazonEvidence>();

	public readonly List<GameResults> results = new List<GameResults>();

	public static StatusReport GetStatusReport() => new StatusReport { evidence = new List<AmazonEvidence>(evidenceItems) };

	public void ApplyGameResults(GameResults gameResults)
	{
		this.results.Add(gameResults);
	}
}
