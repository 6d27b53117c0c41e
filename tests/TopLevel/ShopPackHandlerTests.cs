/*
 * Builds a shop card with every text and image part its prefab holds, plus a MessageBox for
 * failure titles, a LocalPlayerStats holding balances, and a confirmation handler, all under one
 * root. Offer turns a coin price, a discount percent and a lifetime in seconds into a
 * PlayerOffers. The first test checks the card's display, its countdown on the machine's clock and
 * that it destroys itself once the offer ends. The second checks that both a purchase with no
 * coins and one the player can afford end in the failure title, and that the balance is left as it
 * was.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Assets.Scripts.Stats;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class ShopPackHandlerTests
    {
        /// <summary>A shop card as its prefab holds it, with the confirmation box of the shop and the player's balances.</summary>
        static (ShopPackHandler card, ShopConfirmationHandler confirmation, GameObject root) Shop()
        {
            var root = new GameObject("shop");
            // Each part lives on its own child of the root, so destroying the root in finally
            // removes them all.
            T Part<T>(string name) where T : Component { var go = new GameObject(name); go.transform.SetParent(root.transform); return go.AddComponent<T>(); }
            // The stats component on the root is what LocalPlayerStats.Instance is expected to
            // reach in the purchase test.
            root.AddComponent<LocalPlayerStats>();
            var box = Frames.Inactive("message box");
            box.transform.SetParent(root.transform);
            Set(box.AddComponent<MessageBox>(), "titleText", Part<TextMeshProUGUI>("title"));
            // The box wakes only after its title text is set; the purchase test reads that title
            // through MessageBox.Instance and expects this box.
            box.SetActive(true);
            var go = Frames.Inactive("pack");
            go.transform.SetParent(root.transform);
            var card = go.AddComponent<ShopPackHandler>();
            foreach (string name in new[] { "headerText", "descriptionText", "availabilityText", "discountText", "timerText" })
                Set(card, name, Part<TextMeshProUGUI>(name));
            foreach (string name in new[] { "tile", "timer" })
                Set(card, name, Part<Image>(name));
            Set(card, "offerCards", new OfferCardHandler[0]);
            Set(card, "discount", Part<RectTransform>("discount").gameObject);
            Set(card, "mysteryInfoButton", Part<Button>("mystery"));
            var purchase = Part<ShopPurchaseButton>("purchase");
            Set(purchase, "button", purchase.gameObject.AddComponent<Button>());
            Set(purchase, "buttonText", Part<TextMeshProUGUI>("price"));
            Set(card, "purchaseButton", purchase);
            go.SetActive(true);
            // The confirmation handler is made last, as one more child of the root, and handed to
            // SetupPack by the caller.
            return (card, Part<ShopConfirmationHandler>("confirmation"), root);
        }

        /// <summary>
        /// The lifetime feeds two fields: endsIn 2 gives remainingTimeMS 2000 and an endDate two
        /// seconds after the current Unix time.
        /// </summary>
        static PlayerOffers Offer(int coins, int discount, long endsIn) => new PlayerOffers
        {
            id = "pack-1",
            title = new TranslationItem { fallbackValue = "Spring Pack" },
            description = new TranslationItem { fallbackValue = "Three hats" },
            maxPurchase = 3,
            purchased = 1,
            percents = new List<int> { discount },
            currency1 = new OfferCurrency { currencyType = "Coins", value = coins },
            displayTimer = true,
            remainingTimeMS = endsIn * 1000,
            endDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + endsIn,
        };

        [Fact]
        public void ACardShowsItsPackWithTheDiscountedPriceCountsDownToItsEndAndThenLeavesTheShop()
        {
            var (card, confirmation, root) = Shop();
            try
            {
                // The card starts from a 200-coin pack with 25% off that ends two seconds from
                // now.
                card.SetupPack(null, confirmation, ScriptableObject.CreateInstance<OfferSpriteData>(), Offer(200, 25, endsIn: 2));
                Assert.Equal("Spring Pack", ((TMP_Text)Get(card, "headerText")).text);
                Assert.Equal("Three hats", ((TMP_Text)Get(card, "descriptionText")).text);
                Assert.Equal("-25%", ((TMP_Text)Get(card, "discountText")).text);
                Assert.True(((GameObject)Get(card, "discount")).activeSelf);
                // With one of three allowed purchases made, the card is expected to hide its
                // availability text.
                Assert.False(((TMP_Text)Get(card, "availabilityText")).gameObject.activeSelf);
                // 200 coins less 25% is 150, shown as plain digits.
                Assert.Equal("150", ((TMP_Text)Get(card.PurchaseButton, "buttonText")).text);
                Assert.True(card.PurchaseButton.GetInteractableState());
                Assert.False(card.MysteryInfoButton.gameObject.activeSelf);

                EngineLoop.RunFrame();
                // The regex allows 00:00 to 00:02, because part of the two seconds may pass before
                // the first frame.
                Assert.Matches(@"^00:0[0-2]$", ((TMP_Text)Get(card, "timerText")).text);
                // The countdown runs on the clock of the machine, not on game time.
                System.Threading.Thread.Sleep(2100);
                // After 2.1 seconds of real time the offer has ended, and two frames give the card
                // time to react.
                EngineLoop.Run(2);
                // Unity's overloaded equality makes a destroyed card compare equal to null.
                Assert.True(card == null);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void APurchaseThePlayerCannotAffordOrThatTheBackendRefusesEndsInTheFailureMessage()
        {
            var (card, confirmation, root) = Shop();
            var title = (TextMeshProUGUI)Get(MessageBox.Instance, "titleText");
            try
            {
                card.SetupPack(null, confirmation, ScriptableObject.CreateInstance<OfferSpriteData>(), Offer(200, 0, endsIn: 600));
                // No coins have been granted at this point, so the 200-coin price cannot be paid
                // and the failure title is expected at once.
                card.AttemptPurchase();
                Assert.Equal(global::Objects.Language.Get("SHOP/PURCHASE_FAILED_TITLE"), title.text);

                // Clearing the title lets the loop below notice when a new failure is written.
                title.text = "";
                // With 500 coins the price can be paid, yet the test still expects the failure
                // title to arrive later.
                LocalPlayerStats.Instance.UpdateCurrency(new Dictionary<string, int> { { "Coins", 500 } });
                card.AttemptPurchase();
                // Polls for at most 100 frames with 10 ms sleeps, about one second of waiting, and
                // stops as soon as the title is no longer empty.
                for (int i = 0; i < 100 && title.text == ""; i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(10); }
                Assert.Equal(global::Objects.Language.Get("SHOP/PURCHASE_FAILED_TITLE"), title.text);
                // The failed purchase must leave the 500 coins untouched.
                Assert.Equal(500, LocalPlayerStats.Instance.GetBalance("Coins"));
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
