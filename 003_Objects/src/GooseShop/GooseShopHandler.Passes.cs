using System.Collections.Generic;

namespace GooseShop;

public partial class GooseShopHandler
{
	private List<FlightPass> essentialPasses = new List<FlightPass>();

	/// <summary>The flight passes the shop shows.</summary>
	public IReadOnlyList<FlightPass> EssentialPasses => essentialPasses;

	/// <summary>Fills the shop with the flight passes it offers; the shop's tab shows while it has some.</summary>
	public void InitializeEssential(List<FlightPass> passes)
	{
		essentialPasses = new List<FlightPass>(passes);
		if (tab != null)
			tab.SetActive(essentialPasses.Count > 0);
	}
}
