namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The item in the local player's backpack.</summary>
    public partial class Inventory
    {
        /// <summary>An item's id (the item kind's code).</summary>
        public readonly struct ItemId
        {
            private readonly string id;

            public ItemId(string id) => this.id = id;

            public string Id() => id;
        }

        /// <summary>An item carried: whether it is in use, and which it is.</summary>
        public class BackpackItemInfo
        {
            public bool isActive;
            public ItemId itemId;
        }

        public static BackpackItemInfo BackpackItem { get; set; } = new BackpackItemInfo();
    }
}
