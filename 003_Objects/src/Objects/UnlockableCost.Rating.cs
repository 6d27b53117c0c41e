namespace Objects
{
    public partial class UnlockableCost
    {
        /// <summary>The price in top-season rating, and its price on sale; 0 when it has none.</summary>
        public int topSeasonRating;
        public int onSaleTopSeasonRating;
    }
}
