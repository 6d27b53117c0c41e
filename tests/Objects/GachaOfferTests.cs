/*
 * Exercises the gacha machine and offer objects. It covers when an event machine still allows
 * pulls for a given token balance, and which items an offer and its purchase receipt list as
 * contents. It also covers how a receipt's products and currency gains become unlockables, how a
 * price and a store id are chosen, and how hex colour codes become colours. Balances are written
 * straight into the shared CurrencyManager.instance wallet table, so each test uses its own
 * currency names to keep its balances apart.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using ClawMachine;
using Objects;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class GachaOfferTests
    {
        /// <summary>
        /// Replaces the whole wallet entry rather than adjusting it, so each call sets an absolute
        /// balance.
        /// </summary>
        static void SetBalance(string currency, long value) =>
            CurrencyManager.instance.wallets[currency] = new UserWallet { value = value };

        [Fact]
        public void AnEventMachineLetsPullsGoOnOnceItsThresholdIsEarnedAndBelowTheCurrencyLimit()
        {
            // With no lifetime threshold, pulls may go on only while the balance is below
            // currencyLimit: 2 of 3 passes, 3 of 3 does not.
            var free = new GachaMachine { machineId = "free", freePlayCurrencyType = "TOKEN_F", currencyLimit = 3 };
            SetBalance("TOKEN_F", 2);
            Assert.True(free.CanContinuePullingFromEventMachine());
            SetBalance("TOKEN_F", 3);
            Assert.False(free.CanContinuePullingFromEventMachine());

            // With a threshold of 5, a balance of 3 has not yet earned it and 6 has; after that,
            // even a balance of 1 still passes.
            var evt = new GachaMachine { machineId = "evt", freePlayCurrencyType = "TOKEN_E", lifetimeEarnedThreshold = 5, currencyLimit = 10 };
            SetBalance("TOKEN_E", 3);
            Assert.False(evt.CanContinuePullingFromEventMachine());
            SetBalance("TOKEN_E", 6);
            Assert.True(evt.CanContinuePullingFromEventMachine());
            // Spending tokens lowers the balance, not what was earned.
            SetBalance("TOKEN_E", 1);
            Assert.True(evt.CanContinuePullingFromEventMachine());
        }

        [Fact]
        public void AnOffersContentsAreItsCurrenciesUnlockablesAndWhatItsReceiptAdds()
        {
            // currency2 has a value of -1 and does not appear in the expected contents, while
            // currency1, unlockableId2 and the mystery item's key do.
            var offer = new PlayerOffers
            {
                currency1 = new OfferCurrency { currencyType = "GOLD", value = 100 },
                currency2 = new OfferCurrency { currencyType = "GEMS", value = -1 },
                unlockableId2 = "hat",
                mysteryItemMap = new Dictionary<string, OfferMysteryItem> { ["box"] = new OfferMysteryItem { tier = 2 } },
            };
            var receipt = new IAPPurchaseBody
            {
                reward = new IAPPurchaseReward
                {
                    flightPass = new IAPPurchaseFlightPass { id = "pass1" },
                    dustedItems = new[] { new IAPPurchaseMysteryItem { unlockableId = "old", dusted = true, dustConversion = 7 } },
                    mysteryItemFlightId = "flight9",
                },
            };

            var contents = offer.GetOfferContents(receipt);

            // Expected order: the currency, the unlockable, the receipt's flight pass, the mystery
            // item map's key, then the receipt's dusted items.
            Assert.Equal(new[] { "GOLD", "hat", "pass1", "box", "old" }, contents.ConvertAll(c => c.id));
            Assert.Equal(OfferUnlockable.EOfferUnlockableType.FlightPass, contents[2].type);
            Assert.True(contents[4].IsDuplicate());
            // The dusted item counts as a duplicate and takes the receipt's mysteryItemFlightId as
            // its flightId and its dustConversion of 7 as its dustValue.
            Assert.Equal(("flight9", 7), (contents[4].flightId, contents[4].dustValue));
            Assert.True(offer.ContainsUnlockables());
            // Without the receipt, what only the receipt adds is missing.
            Assert.Equal(new[] { "GOLD", "hat", "box" }, offer.GetOfferContents().ConvertAll(c => c.id));
        }

        [Fact]
        public void AReceiptListsProductsAndOnlyTheCurrencyGainsOfItsReward()
        {
            // Products come first, then only the positive currency changes: the GOLD change of
            // -500 is left out, leaving 500 GOLD and 20 GEMS.
            var receipt = new IAPPurchaseBody
            {
                products = new[] { new IAPPurchaseProduct { type = "GOLD", value = 500 } },
                reward = new IAPPurchaseReward
                {
                    currencyChanges = new[]
                    {
                        new IAPPurchaseCurrencyChange { currencyType = "GEMS", change = 20 },
                        new IAPPurchaseCurrencyChange { currencyType = "GOLD", change = -500 },
                    },
                },
            };

            var list = OfferUnlockable.ConvertIAPPurchaseBody(receipt);

            Assert.Equal(new[] { ("GOLD", 500), ("GEMS", 20) }, list.ConvertAll(u => (u.id, u.value)));
        }

        [Fact]
        public void AnOffersDollarPriceDropsTheUsPrefixAndOtherCurrenciesHaveNone()
        {
            // 499 cents in USD formats as $4.99; the same amount in any other real currency gives
            // null rather than a price string.
            var usd = new PriceInfo { label = new PriceInfoLabel { realCurrencyType = "USD", valueInCent = 499 } };
            var eur = new PriceInfo { label = new PriceInfoLabel { realCurrencyType = "EUR", valueInCent = 499 } };

            Assert.Equal("$4.99", usd.GetNonLocalizedPrice());
            Assert.Null(eur.GetNonLocalizedPrice());
        }

        [Fact]
        public void AnOfferSellsUnderItsAppStoreIdOnlyWhenBothStoresListItAndIsCurrencyOnlyForOneHeldCurrency()
        {
            // The offer's GetStoreId returns the App Store id only while both ids are set. Once
            // appStore is null, the PriceInfo's own GetStoreId still returns the Google Play id.
            var ids = new PriceInfoProductIds { appStore = "ios.coins", googlePlay = "android.coins" };
            var offer = new PlayerOffers { priceInfo = new PriceInfo { productIds = ids }, currency1 = new OfferCurrency { currencyType = "COINS_O", value = 100 } };
            Assert.Equal("ios.coins", offer.GetStoreId());
            ids.appStore = null;
            Assert.Null(offer.GetStoreId());
            Assert.Equal("android.coins", offer.priceInfo.GetStoreId());

            // Before SetBalance creates a COINS_O wallet, the offer is not currency-only. With
            // that currency held, even at 0, it is. Adding an unlockable turns it off again.
            Assert.False(offer.IsOfferOnlyCurrency());
            SetBalance("COINS_O", 0);
            Assert.True(offer.IsOfferOnlyCurrency());
            offer.unlockableId1 = "hat";
            Assert.False(offer.IsOfferOnlyCurrency());
        }

        [Fact]
        public void AMachinesColoursComeFromItsHexCodesAndAMissingOrUnreadableOneIsWhite()
        {
            // #00FF0080 carries an alpha byte of 0x80, so its alpha is 128/255. The unreadable
            // timer fill code and the unset timer border code both become white.
            var machine = new GachaMachine { bgColor = "#FF0000", bgFreePlayColorLeft = "#00FF0080", bgTimerFillColor = "not a colour" };

            machine.ConvertColors();

            Assert.Equal(Color.red, machine.convertedBgColor);
            Assert.Equal(new Color(0f, 1f, 0f, 128f / 255f), machine.convertedBgFreePlayColorLeft);
            Assert.Equal(Color.white, machine.convertedBgTimerFillColor);
            Assert.Equal(Color.white, machine.convertedBgTimerBorderColor);
        }
    }
}
