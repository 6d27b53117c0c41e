using System.Collections.Generic;

/// <summary>
/// The card game's record of the actions resolved this game, and the card moves they make.
/// </summary>
public class CardGameProcessor
{
	private readonly CardGame game;

	public readonly List<CardGameAction> logicActions = new List<CardGameAction>();

	public CardGameProcessor(CardGame _game)
	{
		this.game = _game;
	}

	/// <summary>Swaps the two seats' cards at the indices; a missing seat or index moves nothing.</summary>
	public void SwapCards(string myPlayerId, string otherPlayerId, int myCardIndex, int otherCardIndex)
	{
		CardGamePlayer mine = this.game.GetPlayerById(myPlayerId);
		CardGamePlayer other = this.game.GetPlayerById(otherPlayerId);
		if (mine == null || other == null
			|| myCardIndex < 0 || myCardIndex >= mine.myCards.Count
			|| otherCardIndex < 0 || otherCardIndex >= other.myCards.Count)
		{
			return;
		}
		(mine.myCards[myCardIndex], other.myCards[otherCardIndex]) = (other.myCards[otherCardIndex], mine.myCards[myCardIndex]);
	}
}
