namespace Assets.Scripts.Objects
{
	public partial struct OfferUnlockable
	{
		/// <summary>The item's kind and number as a gift names it (e.g. "bauble_01").</summary>
		public string Type;

		/// <summary>How many of the item the gift holds.</summary>
		public int Quantity;

		/// <summary>The item's data; null until it is looked up.</summary>
		public global::Objects.UnlockableInfo unlockable;

		/// <summary>The inventory the item goes to.</summary>
		public Data.InventoryType InvType;
	}
}
