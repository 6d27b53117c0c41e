namespace Objects
{
    public partial class UserWallet
    {
        /// <summary>The currency the wallet holds (its wallet key).</summary>
        public string currencyName;
    }
}
