/*
 * Each test builds a menu handler with one timer badge through the flight pass tests' helper and
 * plants the data that timer reads. It then calls LoadOrRefreshTimers and checks the badge's text
 * and visibility. Times are Unix seconds relative to now, so the expected hour digit is the floor
 * of the remaining time. The finally blocks remove the planted data and the objects so later tests
 * start clean.
 */
using System;
using Assets.Scripts.Objects;
using Handlers;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    /// <summary>The main menu's daily reward, claim offer and event badges.</summary>
    public class RewardMenuTimersTests
    {
        /// <summary>
        /// Unix seconds, the unit in which the cached claim time, the offers and the events are
        /// stored.
        /// </summary>
        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        [Fact]
        public void TheDailyRewardCountsDownADayFromTheLastClaimAndThenSaysItIsReady()
        {
            var (handler, timer) = FlightPassMenuTimerTests.Menu<DailyRewardsMenuTimer>();
            var timerText = (TMP_Text)Get(timer, "timerText");
            var noticeText = (TMP_Text)Get(timer, "noticeText");
            // The last claim was an hour ago: 86400 − 3600 = 82800 s remain, less the time
            // elapsed, which floors to 22 hours.
            PlayerPrefs.SetString("PlayerCache." + PlayerCache.REWARD_UTC, (Now - 3600).ToString());
            try
            {
                handler.LoadOrRefreshTimers();
                Frames.Wait(0.05f);
                Assert.True(timerText.gameObject.activeSelf);
                // Replacing hours with h lets one check match either the long or the short hour
                // label.
                Assert.StartsWith("22h", timerText.text.Replace("hours", "h"));

                // 90000 s is more than a day, so the reward is ready; the refresh takes effect at
                // once, with no wait.
                PlayerPrefs.SetString("PlayerCache." + PlayerCache.REWARD_UTC, (Now - 90000).ToString());
                handler.LoadOrRefreshTimers();
                Assert.False(timerText.gameObject.activeSelf);
                Assert.True(noticeText.gameObject.activeSelf);
                // No translations here: the term answers with its own name.
                Assert.Equal("Daily Rewards Ready", noticeText.text);
            }
            finally
            {
                PlayerPrefs.DeleteKey("PlayerCache." + PlayerCache.REWARD_UTC);
                FlightPassMenuTimerTests.CleanUp(timer, handler);
            }
        }

        [Fact]
        public void AClaimOfferShowsUntilItsEndAndAnEndedOneHidesTheBadge()
        {
            var (handler, timer) = FlightPassMenuTimerTests.Menu<ClaimOfferMenuTimer>();
            var timerText = (TMP_Text)Get(timer, "timerText");
            // The offer ends 7200 s from now and so has just under two hours left, which is why
            // the text starts with 1h.
            var offer = new PlayerOffers { offerType = (int)ShopOfferType.ClaimOffer, currentIndex = 2, startDate = Now - 60, endDate = Now + 7200 };
            DataHandler.externalData.offers["claim"] = offer;
            try
            {
                handler.LoadOrRefreshTimers();
                Frames.Wait(0.05f);
                Assert.True(timer.gameObject.activeInHierarchy);
                Assert.StartsWith("1h", timerText.text.Replace("hours", "h"));

                // Visibility depends on the index and the state together: index 5 hides the badge
                // until the state is set to Active.
                offer.currentIndex = 5;
                handler.LoadOrRefreshTimers();
                Assert.False(timer.gameObject.activeInHierarchy);
                offer.state = (int)OfferState.Active;
                handler.LoadOrRefreshTimers();
                Assert.True(timer.gameObject.activeInHierarchy);
            }
            finally
            {
                FlightPassMenuTimerTests.CleanUp(timer, handler);
            }
        }

        [Fact]
        public void WhenTheRunningEventEndsTheEventBadgeRollsOnToTheNext()
        {
            var (handler, timer) = FlightPassMenuTimerTests.Menu<EventMenuTimer>();
            var timerText = (TMP_Text)Get(timer, "timerText");
            var events = EventsHandler.Instance;
            events.events.Add(new EventsHandler.EventData { id = "soon", startDate = Now - 60, endDate = Now });
            // The second event ends 3 × 3600 + 60 = 10860 s from now, so it still reads 3h after a
            // short wait.
            events.events.Add(new EventsHandler.EventData { id = "later", startDate = Now - 60, endDate = Now + 3 * 3600 + 60 });
            try
            {
                handler.LoadOrRefreshTimers();
                // The first event is dropped after the refresh; the wait then shows the badge
                // counting down the remaining one.
                events.events.RemoveAt(0);
                Frames.Wait(0.05f);
                Assert.True(timerText.gameObject.activeSelf);
                Assert.StartsWith("3h", timerText.text.Replace("hours", "h"));
            }
            finally
            {
                // The events handler is shared, so its object is destroyed to drop the two added
                // events.
                Object.DestroyImmediate(events.gameObject);
                FlightPassMenuTimerTests.CleanUp(timer, handler);
            }
        }
    }
}
