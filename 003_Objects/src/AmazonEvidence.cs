/// <summary>
/// Evidence a player holds in the card game: the item, how many, and the object it was found on.
/// </summary>
public class AmazonEvidence
{
	public string player;

	public int amount;

	public string objectId;

	public ItemEventType itemId;
}
