namespace Assets.Scripts.Objects
{
	/// <summary>The offer as the store's checkout names it.</summary>
	public partial class PlayerOffers
	{
		public string name => title?.text;

		/// <summary>The offer's price in US dollars, as shown ("$4.99").</summary>
		public string price => priceInfo?.GetNonLocalizedPrice();
	}
}
