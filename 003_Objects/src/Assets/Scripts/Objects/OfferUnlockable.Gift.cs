namespace Assets.Scripts.Objects
{
	public partial struct OfferUnlockable
	{
		/// <summary>The item's kind and its two-digit number as a gift names it (e.g. "bauble01").</summary>
		public string Type;

		/// <summary>How many of the item the gift holds.</summary>
		public int Quantity;

		/// <summary>The item's data; null until it is looked up.</summary>
		public global::Objects.UnlockableInfo unlockable;

		/// <summary>The inventory the item goes to.</summary>
		public Data.InventoryType InvType;
	}
}
