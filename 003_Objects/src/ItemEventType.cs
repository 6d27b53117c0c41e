/// <summary>
/// The kinds of evidence items of the card game.
/// </summary>
public enum ItemEventType
{
	None,
	Document,
	Photo,
	Recording
}
