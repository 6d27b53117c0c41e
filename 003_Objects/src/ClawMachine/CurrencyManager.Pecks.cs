namespace ClawMachine
{
    public partial class CurrencyManager
    {
        /// <summary>The player's Pecks (the claw machines' currency).</summary>
        public int Pecks => (int)GetBalance("Pecks");

        /// <summary>Whether the currency's wallet can't be trusted: the backend sent none, or its balance went below zero.</summary>
        public bool IsCurrencyBuggedOut(string currencyType) =>
            currencyType == null || !wallets.TryGetValue(currencyType, out Objects.UserWallet wallet) || wallet == null || wallet.value < 0;
    }
}
