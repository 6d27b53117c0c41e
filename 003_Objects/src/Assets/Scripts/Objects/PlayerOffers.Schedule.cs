namespace Assets.Scripts.Objects
{
	public partial class PlayerOffers
	{
		/// <summary>The offer's kind (a ShopOfferType number).</summary>
		public int offerType;

		/// <summary>The step of the offer the player is at, for offers claimed step by step.</summary>
		public int currentIndex;

		/// <summary>The offer's window, in epoch seconds.</summary>
		public long startDate;

		public long endDate;

		/// <summary>The player's state with the offer (an OfferState number).</summary>
		public int state;
	}
}
