using UnityEngine;

/// <summary>
/// The shop marker of a claw machine item: shown as the item's setup says, or forced on or off (in
/// the shop).
/// </summary>
public class ClawMachineShopIndicator : MonoBehaviour
{
	[SerializeField]
	private GameObject shopIndicator;

	/// <summary>Whether the marker shows in the standard setup.</summary>
	[SerializeField]
	private bool shownByDefault;

	public bool IsForced { get; private set; }

	public void ForceSetShopIndicator(bool shown)
	{
		IsForced = true;
		if (shopIndicator != null)
			shopIndicator.SetActive(shown);
	}

	public void StandardSetup()
	{
		IsForced = false;
		if (shopIndicator != null)
			shopIndicator.SetActive(shownByDefault);
	}
}
