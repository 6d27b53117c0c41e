using System;

namespace Objects
{
    /// <summary>
    /// A free reward an offer adds to one of its items: the item and how many come free.
    /// </summary>
    [Serializable]
    public class frNFT
    {
        public GGDItem item;
        public int amount;
    }
}
