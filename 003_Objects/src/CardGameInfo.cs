using System.Collections.Generic;

/// <summary>
/// The shared state of a card game: the cards of the supply not yet drawn (by kind number) and the results.
/// </summary>
public class CardGameInfo
{
	public List<int> unexploredCards = new List<int>();

	public GameResults gameResults;
}
