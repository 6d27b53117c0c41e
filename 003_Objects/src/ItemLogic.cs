/// <summary>
/// The card game's evidence items as events.
/// </summary>
public static class ItemLogic
{
	/// <summary>The name of the event the item raises.</summary>
	public static string GetItemEvent(ItemEventType item) => "Item" + item;
}
