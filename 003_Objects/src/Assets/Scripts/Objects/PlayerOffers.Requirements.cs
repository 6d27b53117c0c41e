using System.Collections.Generic;

namespace Assets.Scripts.Objects
{
	public partial class PlayerOffers
	{
		/// <summary>The first-purchase promo percents (by index) the offer is shown for.</summary>
		public List<int> percents = new List<int>();

		/// <summary>The currency the player must hold to see the offer: 0 none, 1 gems, 2 coins.</summary>
		public int requiredCurrency;

		/// <summary>How much of that currency the player must hold.</summary>
		public int requiredBalance;

		/// <summary>The asset bundle that holds the offer's theme (popup art).</summary>
		public string offerThemeId;
	}
}
