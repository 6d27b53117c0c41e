namespace Objects
{
    /// <summary>
    /// An unlockable as the gacha deals with it: its key, what unlocking it costs, and the dust a duplicate is worth.
    /// </summary>
    public partial class UnlockableInfo
    {
        /// <summary>The unlockable's key: its id.</summary>
        public string key { get => id; set => id = value; }

        public Cost unlockableCost = new Cost(LGConstants.BASE_CURRENCY, 0);

        public int dust;
    }
}
