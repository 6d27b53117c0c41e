/*
 * Checks ClaimOfferHandler with a mystery offer lasting 65 s: the claim button and a
 * minutes-and-seconds countdown in the title until it expires, and the price in place of the claim
 * button once the day's ad count is past the allowed limit.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ClaimOfferHandlerTests
    {
        [Fact]
        public void AMysteryOfferToClaimCountsDownWithItsClaimButtonUntilItExpiresAndPastTheDailyAdLimitShowsItsPriceInstead()
        {
            var shop = Frames.Inactive("shop").AddComponent<GooseShop.GooseShopHandler>();
            var go = Frames.Inactive("offer slot");
            var slot = Parts.Fill(go.AddComponent<ClaimOfferHandler>());
            go.SetActive(true);
            // 65,000 ms is 1 minute 5 seconds, shown as 01m 05s; the offer holds one mystery item.
            PlayerOffers Offer() => new PlayerOffers { remainingTimeMS = 65_000, mysteryItemMap = new Dictionary<string, OfferMysteryItem> { ["coins"] = new OfferMysteryItem() } };
            var claim = (Button)Get(slot, "claimButton");
            var price = (TMP_Text)Get(slot, "purchaseText");
            var title = (TMP_Text)Get(slot, "titleText");

            slot.Init(shop, Offer());
            Assert.True(claim.gameObject.activeSelf);
            Assert.False(price.enabled);
            Assert.Equal("ENDS IN\n01m 05s", title.text);
            // After 9.5 s, 55.5 s remain and the title reads 55s.
            Frames.Wait(9.5f);
            Assert.Equal("ENDS IN\n00m 55s", title.text);
            // At 65.5 s the offer is over: the title reads EXPIRED! and the claim button hides.
            Frames.Wait(56f);
            Assert.Equal("EXPIRED!", title.text);
            Assert.False(claim.gameObject.activeSelf);

            // One ad past the daily limit makes a fresh offer show its price instead of the claim
            // button, and it stays so after a tick.
            OfflineCloudPlayerDataHandler.SetAdCount(CloudOnceServices.serverProperties.AllowedDailyAdForCoins + 1);
            slot.Init(shop, Offer());
            Assert.False(claim.gameObject.activeSelf);
            Assert.True(price.enabled);
            Frames.Wait(0.1f);
            Assert.False(claim.gameObject.activeSelf);
            Assert.True(price.enabled);
        }
    }
}
