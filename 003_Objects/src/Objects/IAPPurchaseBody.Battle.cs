namespace Objects
{
    /// <summary>The purchase's receipt as the flight pass claim sends it on: its conversion, store and transaction ids.</summary>
    public partial class IAPPurchaseBody
    {
        public string ConversionId;

        public string StoreId;

        public string TransactionID;
    }
}
