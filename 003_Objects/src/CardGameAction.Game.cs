/// <summary>
/// An action as the table shows it: its kind, and the card it names.
/// </summary>
public partial class CardGameAction
{
	/// <summary>The name of the card the action names.</summary>
	public string card;

	/// <summary>The action's kind as the table names it.</summary>
	public CardGameActionType actionType => (CardGameLogic.ActionBubble)this.type switch
	{
		CardGameLogic.ActionBubble.Steal => CardGameActionType.Steal,
		CardGameLogic.ActionBubble.Framing => CardGameActionType.Framing,
		CardGameLogic.ActionBubble.Snitch => CardGameActionType.Snitch,
		CardGameLogic.ActionBubble.Trade => CardGameActionType.Trade,
		CardGameLogic.ActionBubble.Surveillance => CardGameActionType.ElectronicWarfare,
		_ => CardGameActionType.None
	};
}
