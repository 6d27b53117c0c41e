using System.Collections.Generic;
using Objects;

namespace ClawMachine
{
    /// <summary>
    /// The player's wallets by currency type, as the back-end sends them; a currency with no wallet has a balance of 0.
    /// </summary>
    public partial class CurrencyManager
    {
        public static CurrencyManager instance = new CurrencyManager();

        public Dictionary<string, UserWallet> wallets = new();

        public long GetBalance(string currencyType)
        {
            return currencyType != null && wallets.TryGetValue(currencyType, out UserWallet wallet) ? wallet.value : 0;
        }
    }
}
