using System.Globalization;
using ClawMachine;

namespace Assets.Scripts.Objects
{
    /// <summary>
    /// The local player's account as the offers read it: the currencies held and the offers' prices. (Not the
    /// in-match Handlers.GameHandlers.PlayerHandlers.PlayerController.)
    /// </summary>
    public class PlayerController
    {
        public static PlayerController I { get; } = new PlayerController();

        public PlayerCurrency Currency { get; } = new PlayerCurrency();

        public PlayerOfferPrices Offers { get; } = new PlayerOfferPrices();
    }

    public class PlayerCurrency
    {
        /// <summary>Whether the player has a wallet of that currency.</summary>
        public bool HasCurrency(string currencyType)
        {
            return CurrencyManager.instance.wallets.ContainsKey(currencyType);
        }
    }

    public class PlayerOfferPrices
    {
        /// <summary>
        /// The offer's price label as a plain US dollar amount ("US$4.99"), or null when it has no price in dollars.
        /// </summary>
        public string GetNonLocalizedPriceInUsd(PriceInfo priceInfo)
        {
            PriceInfoLabel label = priceInfo?.label;
            if (label == null || label.realCurrencyType != "USD")
            {
                return null;
            }

            return "US$" + (label.valueInCent / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
