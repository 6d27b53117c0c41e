using System.Linq;

/// <summary>
/// Builds the card game's decks: a player's deck follows their job.
/// </summary>
public static class CardGameDeckGen
{
	public const int DECK_SIZE = 4;

	/// <summary>A deck for the job: one card of each kind colour, coloured by the job.</summary>
	public static Card[] GameplayDeck(RoleType job)
	{
		return Enumerable.Range(0, DECK_SIZE).Select(i => new Card { type = (int)Card.CardType.Default, color = (int)job, cardName = job + "_" + i }).ToArray();
	}
}
