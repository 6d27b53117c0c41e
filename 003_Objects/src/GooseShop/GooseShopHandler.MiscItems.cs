using UnityEngine;

namespace GooseShop;

public partial class GooseShopHandler
{
	/// <summary>The shop's list of other items.</summary>
	[SerializeField]
	public MiscItemsList miscItemsList;
}
