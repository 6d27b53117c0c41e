using System;
using System.Collections.Generic;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The tab as a shop: the currency its items are bought with, the packs whose items were broken
    /// out of them, and the web shop that sells the currency.
    /// </summary>
    public partial class CollectablesTabHandler
    {
        /// <summary>A pack broken into its item.</summary>
        [Serializable]
        public class BrokenPack
        {
            public string itemName;

            public string GetItemName() => itemName;
        }

        public string currencyType;

        public List<BrokenPack> brokenPacks = new List<BrokenPack>();

        public string shopURL;
    }
}
