using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using Managers.InfoManagers;
using Photon.Pun;
using Shop;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.ShopAndSettings
{
    /// <summary>The shop's packs and the customization panel's owned items, from the start by a player's clicks.</summary>
    public class CustomizationTests
    {
        /// <summary>The start to the menu, with the amount of the game's currency in the player's wallet; the shop shown, its packs listed.</summary>
        static GameBackend.Account StartWithWallet(int pax)
        {
            StartToTheMenu();
            GameBackend.Account account = GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, false, out _);
            account.Wallets["PAX"] = pax;
            Click(StartSettings.MenuButtons["Shop"]);
            Assert.True(Await(() => Object.FindObjectsOfType<ShopPackHandler>().Length == 3));
            return account;
        }

        /// <summary>Runs the frames in real time (the backend answers over HTTP) until the condition holds.</summary>
        static bool Await(System.Func<bool> condition)
        {
            EngineLoop.RealTime = true;
            try { return RunUntil(condition, 300); }
            finally { EngineLoop.RealTime = false; }
        }

        /// <summary>The purchase button of the catalog's offer at the index (the packs' row).</summary>
        static Rect Buy(int pack) => new Rect(StartSettings.FirstPack + StartSettings.PackStep * pack + StartSettings.PurchaseButton.position, Vector2.one);

        [Fact]
        public void AHatBoughtInTheShopIsListedInTheCustomizationPanelAndAClickOnItMakesThePlayerWearItInTheMatch()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                GameBackend.Account account = StartWithWallet(250);
                Click(Buy(0));
                Assert.True(RunUntil(() => account.Wallets["PAX"] == 150, 300));
                Assert.Contains("CrownHat", GameBackend.Unlocked(account));
                // Owned, the hat is not sold again: the pack's offer says it is bought (1 of 1), the backend refuses it.
                Assert.True(Await(() => Object.FindObjectsOfType<ShopPackHandler>().Single(pack => pack.Offer.id == "CrownHat").Offer.AvailabilityText == "1/1"));
                Click(Buy(0));
                Assert.True(Await(() => Object.FindObjectOfType<MessageBox>() != null));
                Assert.Equal((150, 1), (account.Wallets["PAX"], GameBackend.Unlocked(account).Count(id => id == "CrownHat")));
                Click(StartSettings.PanelButtons["Back"]);

                Click(StartSettings.MenuButtons["Customize"]);
                // The panel loads the player's unlockables again: the hat bought has a tile, which takes its place.
                Assert.True(Await(() => Object.FindObjectsOfType<BaseUnlockablePrefabHandler>().Any(tile => tile.unlockableInfo.uniqueName == "CrownHat")));
                EngineLoop.RunFrame();
                Click(new Rect(StartSettings.FirstTile, Vector2.one));
                Assert.Equal("CrownHat", UserInfoManager.I.Cosmetics.Hat);
                Assert.Contains("CrownHat", (string)PhotonNetwork.LocalPlayer.CustomProperties["Cosmetics"]);
                Click(StartSettings.PanelButtons["Back"]);

                Click(StartSettings.MenuButtons["Explore"]);
                Assert.True(Await(() => PlayerController.LocalPlayerController != null));
                Assert.Equal("CrownHat", PlayerController.LocalPlayerController.Cosmetics.hat);
                // A change made in the room (its property updated) is worn at once.
                global::Managers.MainManager.I.ChangeHat("VikingHelm", true);
                Assert.Equal("VikingHelm", PlayerController.LocalPlayerController.Cosmetics.hat);

                // Left by the HUD's Leave: on the menu again, the panel lists the hat in a new tile (its template lived on with it).
                BaseUnlockablePrefabHandler[] before = Object.FindObjectsOfType<BaseUnlockablePrefabHandler>(true);
                Click(MatchScene.LeaveButton);
                Assert.True(Await(() => global::Managers.GameManagers.GameManager.Instance == null && MenuSceneHandler.Instance != null));
                // The wallet grows on the backend (as a claim grows it) since the shop was shown.
                account.Wallets["PAX"] += 100;
                Click(StartSettings.MenuButtons["Customize"]);
                Assert.True(Await(() => Object.FindObjectsOfType<BaseUnlockablePrefabHandler>().Any(tile => tile.unlockableInfo.uniqueName == "CrownHat" && !before.Contains(tile))));
                // Shown again, the shop judges the viking helm (250) on the wallet as the backend holds it.
                ShopPackHandler[] packs = Object.FindObjectsOfType<ShopPackHandler>(true);
                Click(StartSettings.PanelButtons["Back"]);
                Click(StartSettings.MenuButtons["Shop"]);
                Assert.True(Await(() => Object.FindObjectsOfType<ShopPackHandler>().Count(pack => !packs.Contains(pack)) == 3));
                Click(Buy(1));
                Assert.True(RunUntil(() => account.Wallets["PAX"] == 0, 300));
            }
            finally
            {
                Leave(startScene);
                // The Photon client's player outlives the test: its choice goes with it.
                PhotonNetwork.LocalPlayer.CustomProperties.Remove("Cosmetics");
            }
        }

        [Fact]
        public void AnOfferTheWalletCantPayIsRefusedARealMoneyOneStaysUnpaidAndAClickOnThePanelReachesNothingUnderIt()
        {
            try
            {
                GameBackend.Account account = StartWithWallet(100);
                int owned = GameBackend.Unlocked(account).Count;
                var declined = new System.Collections.Generic.List<string>();
                IAPManager.Instance.OnPurchaseItemFailed += (_, reason) => declined.Add(reason);
                // The viking helm costs 250: the pack says the purchase failed, the backend is not asked.
                Assert.Null(Object.FindObjectOfType<MessageBox>());
                Click(Buy(1));
                Assert.NotNull(Object.FindObjectOfType<MessageBox>());
                // The outfit is sold for real money: the store declines it.
                Click(Buy(2));
                Assert.True(RunUntil(() => declined.Count == 1, 60));
                Assert.False(IAPManager.IsBuyingProduct);
                Assert.Equal(100, account.Wallets["PAX"]);
                Assert.Equal(owned, GameBackend.Unlocked(account).Count);

                // The menu's Create Room button lies under the panel's middle.
                Click(new Rect(960, 540, 1, 1));
                EngineLoop.Run(30);
                Assert.False(PhotonNetwork.InRoom);

                // Left, then opened by Customize: the shop's packs are hidden with their tab (the crown hat's purchase
                // button lies under the customize tab's first tile), and a click there buys nothing.
                Click(StartSettings.PanelButtons["Back"]);
                Click(StartSettings.MenuButtons["Customize"]);
                Click(Buy(0));
                EngineLoop.Run(30);
                Assert.Equal(100, account.Wallets["PAX"]);
            }
            finally
            {
                LeaveTheRoom();
            }
        }
    }
}
