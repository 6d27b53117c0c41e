using System.Collections.Generic;

/// <summary>
/// The bottom of the claw machine's item panel: the items of the claw's inventory it goes through,
/// the one shown, its shop marker and the marker shown on hover.
/// </summary>
public class ClawMachineItemBottom : ClawMachineShopIndicator
{
	public ClawMachineShopIndicator hoverIndicator;

	/// <summary>The names of the items it goes through.</summary>
	public List<string> inventoryItemNames = new List<string>();

	public int currentDisplayInventoryItemIndex;

	/// <summary>The name of the item shown; null when there is none.</summary>
	public string GetCurrentDisplayedPurchaseItem() =>
		currentDisplayInventoryItemIndex >= 0 && currentDisplayInventoryItemIndex < inventoryItemNames.Count ? inventoryItemNames[currentDisplayInventoryItemIndex] : null;
}
