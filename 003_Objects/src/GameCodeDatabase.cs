using System.Linq;

/// <summary>
/// The keys the game's items are stored under: a card's key is its drop source's number.
/// </summary>
public static class GameCodeDatabase
{
	/// <summary>The drop sources a card can come from (the tile tiers, 0 to 9).</summary>
	public const int CARD_DROP_SOURCES = 10;

	private static readonly string[] cardDatabaseKeys = Enumerable.Range(0, CARD_DROP_SOURCES).Select(i => i.ToString()).ToArray();

	/// <summary>The cards' keys, by drop source.</summary>
	public static string[] GetCardDatabaseKeys() => cardDatabaseKeys;
}
