using System.Linq;
using Assets.Scripts.Objects;
using Assets.Scripts.Stats;
using GooseShop;
using Newtonsoft.Json.Linq;
using PlayerLegacyArcade;
using UnityEngine;
using Xunit;

namespace Tests.ShopAndSettings
{
    /// <summary>The shop's purchase through its pack: the backend refuses what the wallet can't pay.</summary>
    public class ShopTests
    {
        /// <summary>The backend's account of this machine's player (the start's device sign-in makes it), and the stats' balances read from it.</summary>
        static GameBackend.Account Account()
        {
            global::Handlers.VerificationHandler.I.backendUrl = GameBackend.Start("1.0.0");
            GameBackend.LoadCatalog(System.IO.Path.Combine(System.AppContext.BaseDirectory, Host.StartSettings.BackendCatalog));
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
        public void TheBackendRefusesAnOfferTheWalletCantPayAndThePackSaysSo()
        {
            GameBackend.Account account = Account();
            account.Wallets["PAX"] = 0;
            // The stats think the wallet can pay (an old balance): the backend still refuses.
            new GameObject("Stats").AddComponent<LocalPlayerStats>().UpdateCurrency(new() { ["PAX"] = 500 });
            var offer = JObject.FromObject(new { id = "VikingHelm", currency1 = new { currencyType = "PAX", value = 250 } }).ToObject<PlayerOffers>();
            ShopPackHandler pack = Pack(offer, out _);
            int before = GameBackend.Unlocked(account).Count;
            pack.AttemptPurchase();
            Assert.True(HostRun.RunUntil(() => MessageBox.Instance.gameObject.activeInHierarchy, 120));
            Assert.Equal(0, account.Wallets["PAX"]);
            Assert.Equal(before, GameBackend.Unlocked(account).Count);
        }
    }
}
