using System.Linq;
using Assets.Scripts.Objects;
using Assets.Scripts.Stats;
using GooseShop;
using Newtonsoft.Json.Linq;
using PlayerLegacyArcade;
using UnityEngine;
using Xunit;

namespace Tests.Panels46
{
    /// <summary>The shop's purchases through its pack (issue 46): the game's currency on the backend.</summary>
    public class ShopTests
    {
        /// <summary>The backend's account of this machine's player (the start's device sign-in makes it), and the stats' balances read from it.</summary>
        static GameBackend.Account Account()
        {
            global::Handlers.VerificationHandler.I.backendUrl = GameBackend.Start("1.0.0");
            Assert.True(global::Handlers.VerificationHandler.I.SignIn(global::Objects.ELoginMethodOptions.PC).Result);
            return GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, false, out _);
        }

        static ShopPackHandler Pack(PlayerOffers offer, out ShopConfirmationHandler confirmation)
        {
            GooseShopHandler shop = UIParts.Prefab<GooseShopHandler>("Shop");
            confirmation = UIParts.Prefab<ShopConfirmationHandler>("Confirmation");
            ShopPackHandler pack = UIParts.Prefab<ShopPackHandler>("Pack");
            // The pack's card for the offer's cosmetic.
            Host.SceneBuilder.Set(pack, "offerCards", new[] { UIParts.Prefab<OfferCardHandler>("Card") });
            pack.gameObject.SetActive(true);
            // The offers' sprites (none shipped: the lookups find none).
            var sprites = new OfferSpriteData { cosmeticSprites = new(), cosmeticOutlineSprites = new(), cosmeticBanners = new(), currencySprites = new() };
            pack.SetupPack(shop, confirmation, sprites, offer);
            return pack;
        }

        [Fact]
        public void AnOfferIsBoughtWithTheWalletsCurrencyOnTheBackendAndRefusedOnceTheWalletCantPayForIt()
        {
            GameBackend.Account account = Account();
            account.Wallets["PAX"] = 150;
            new GameObject("Stats").AddComponent<LocalPlayerStats>().UpdateCurrency(new() { ["PAX"] = 150 });
            new GameObject("Shop Menu").AddComponent<UIShopMenu>();
            var offer = JObject.FromObject(new { id = "crown-hat", currency1 = new { currencyType = "PAX", value = 100 } }).ToObject<PlayerOffers>();
            ShopPackHandler pack = Pack(offer, out ShopConfirmationHandler confirmation);
            Assert.True(pack.PurchaseButton.GetInteractableState());

            pack.AttemptPurchase();
            Assert.True(HostRun.RunUntil(() => LocalPlayerStats.Instance.GetBalance("PAX") == 50, 120));
            Assert.Equal(50, account.Wallets["PAX"]);
            Assert.Equal(new[] { "CrownHat" }, GameBackend.Unlocked(account));
            Assert.Contains("CrownHat", Object.FindObjectOfType<UIShopMenu>().UnlockedCosmetics);
            Assert.Equal("crown-hat", confirmation.LastPurchasedOffer.id);

            // Bought again: 50 can't pay 100, the stats refuse it before the backend is asked.
            pack.AttemptPurchase();
            HostRun.RunUntil(() => false, 10);
            Assert.Equal(50, account.Wallets["PAX"]);
            Assert.Single(GameBackend.Unlocked(account));
        }

        [Fact]
        public void TheBackendRefusesAnOfferTheWalletCantPayAndThePackSaysSo()
        {
            GameBackend.Account account = Account();
            account.Wallets["PAX"] = 0;
            // The stats think the wallet can pay (an old balance): the backend still refuses.
            new GameObject("Stats").AddComponent<LocalPlayerStats>().UpdateCurrency(new() { ["PAX"] = 500 });
            var offer = JObject.FromObject(new { id = "viking-helm", currency1 = new { currencyType = "PAX", value = 250 } }).ToObject<PlayerOffers>();
            ShopPackHandler pack = Pack(offer, out _);
            int before = GameBackend.Unlocked(account).Count;
            pack.AttemptPurchase();
            Assert.True(HostRun.RunUntil(() => MessageBox.Instance.gameObject.activeInHierarchy, 120));
            Assert.Equal(0, account.Wallets["PAX"]);
            Assert.Equal(before, GameBackend.Unlocked(account).Count);
        }
    }
}
