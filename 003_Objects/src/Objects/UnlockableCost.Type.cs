using System;

namespace Objects
{
    public partial class UnlockableCost
    {
        /// <summary>The currency the price is in, read from currencyType (the main currency when unnamed).</summary>
        public ECurrencyType type =>
            Enum.TryParse(currencyType, true, out ECurrencyType parsed) ? parsed : ECurrencyType.Currency;
    }
}
