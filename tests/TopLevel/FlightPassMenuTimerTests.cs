/*
 * Builds the main menu's right bar with one flight-pass badge and a timers handler, and checks
 * what the badge shows and hides as LoadOrRefreshTimers reads static player data, external pass
 * data and the player-prefs cache. Menu wires the badge's notice, countdown text, border and icon
 * by field name while it is inactive, then activates the handler with the badge as its one timer.
 * Each test ends with CleanUp, which destroys both objects and replaces the static player and
 * external data, so one test's state does not reach the next.
 */
using System.Collections.Generic;
using Handlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FlightPassMenuTimerTests
    {
        /// <summary>The right bar of the main menu as the scene holds it: a timers handler and the flight badge under its bar.</summary>
        internal static (MenuTimersHandler handler, T timer) Menu<T>() where T : MainMenuTimer
        {
            var bar = new GameObject("bar");
            var go = new GameObject("flight");
            go.transform.SetParent(bar.transform);
            // The badge starts inactive; the first test checks that refreshing the timers is what
            // turns it on.
            go.SetActive(false);
            var timer = go.AddComponent<T>();
            GameObject Child(string name) { var c = new GameObject(name); c.transform.SetParent(go.transform); return c; }
            Set(timer, "noticeObj", Child("notice"));
            Set(timer, "noticeSymbol", Child("symbol"));
            Set(timer, "noticeText", Child("noticeText").AddComponent<TextMeshProUGUI>());
            Set(timer, "exclamationSymbol", Child("exclamation"));
            Set(timer, "timerText", Child("time").AddComponent<TextMeshProUGUI>());
            Set(timer, "border", Child("border").AddComponent<Image>());
            Set(timer, "icon", Child("icon").AddComponent<Image>());
            var handlerObject = Frames.Inactive("timers");
            var handler = handlerObject.AddComponent<MenuTimersHandler>();
            // The handler refreshes only timers in this list, so the badge is its one timer.
            Set(handler, "mainMenuTimers", new List<MainMenuTimer> { timer });
            handlerObject.SetActive(true);
            return (handler, timer);
        }

        internal static void CleanUp(Component a, Component b)
        {
            // Destroying the badge's parent bar removes the badge with it.
            Object.DestroyImmediate(a.transform.parent.gameObject);
            Object.DestroyImmediate(b.gameObject);
            // Fresh static data for the next test.
            PlayerDataManager.playerData = new PlayerData();
            DataHandler.externalData = new ExternalData();
        }

        [Fact]
        public void AStartedPassWithProgressToClaimShowsTheClaimNoticeAndTheBadgeStaysWhenTheCountdownEnds()
        {
            var (handler, timer) = Menu<FlightPassMenuTimer>();
            PlayerDataManager.playerData = new PlayerData { FlightPassData = new PlayerData.FlightPassProgress() };
            // Progress 3 saved under key "1", with the pass's unlocked level 5, is the
            // progress-to-claim case; the next test leaves it out.
            PlayerDataManager.playerData.flightPasses["1"] = 3;
            // Start date 5 before EstimatedServerTime.UTCNow(), so the pass has already started.
            DataHandler.externalData.flightpasses.Add(new PeacockSOInfo { icon = "wings.png", startDate = EstimatedServerTime.UTCNow() - 5, unlockedLevel = 5 });
            try
            {
                Assert.False(timer.gameObject.activeSelf);
                handler.LoadOrRefreshTimers();
                var noticeText = (TMP_Text)Get(timer, "noticeText");
                var timerText = (TMP_Text)Get(timer, "timerText");
                Assert.True(timer.gameObject.activeInHierarchy);
                Assert.Equal("Claim Rewards!", noticeText.text);
                Assert.True(((GameObject)Get(timer, "noticeObj")).activeSelf);
                Assert.True(((Image)Get(timer, "icon")).enabled);
                Assert.True(timerText.gameObject.activeSelf);

                // After 0.1s the countdown has run out: its text starts with "0s" and hides, but
                // with rewards to claim the badge stays.
                Frames.Wait(0.1f);
                Assert.StartsWith("0s", timerText.text);
                Assert.False(timerText.gameObject.activeSelf);
                Assert.True(timer.gameObject.activeInHierarchy);
            }
            finally { CleanUp(timer, handler); }
        }

        [Fact]
        public void AStartedPassWithNothingToClaimHidesTheBadgeAndItsBarWhenTheCountdownEnds()
        {
            var (handler, timer) = Menu<FlightPassMenuTimer>();
            PlayerDataManager.playerData = new PlayerData { FlightPassData = new PlayerData.FlightPassProgress() };
            DataHandler.externalData.flightpasses.Add(new PeacockSOInfo { icon = "wings.png", startDate = EstimatedServerTime.UTCNow() - 5, unlockedLevel = 5 });
            try
            {
                handler.LoadOrRefreshTimers();
                Assert.True(timer.gameObject.activeInHierarchy);
                Assert.False(((GameObject)Get(timer, "noticeObj")).activeSelf);

                Frames.Wait(0.1f);
                // With nothing to claim, the badge and its bar both hide when the countdown ends.
                Assert.False(timer.gameObject.activeSelf);
                Assert.False(timer.transform.parent.gameObject.activeSelf);
            }
            finally { CleanUp(timer, handler); }
        }

        [Fact]
        public void WithoutAPassTheBadgeKeepsItsDefaultLookOrHidesAndAClickOpensThePassOrPortalScreenUnlessBlocked()
        {
            var (handler, timer) = Menu<FlightPassMenuTimer>();
            // Default sprite and colour are what the border shows when no pass applies.
            Set(timer, "defaultSprite", new Sprite());
            Set(timer, "defaultColor", Color.gray);
            var canvas = PopupCanvas.Instance;
            new GameObject(MenuTimerScreens.FlightPassScreen).transform.SetParent(canvas.transform);
            new GameObject(MenuTimerScreens.PortalScreen).transform.SetParent(canvas.transform);
            try
            {
                handler.LoadOrRefreshTimers();
                Assert.Equal(Color.gray, ((Image)Get(timer, "border")).color);
                Assert.Same(Get(timer, "defaultSprite"), ((Image)Get(timer, "border")).sprite);
                Assert.False(((GameObject)Get(timer, "noticeObj")).activeSelf);

                // A pass not yet started and none saved: the badge hides.
                PlayerDataManager.playerData.FlightPassData = new PlayerData.FlightPassProgress();
                // Start date 3600 after now: a pass not yet started.
                DataHandler.externalData.flightpasses.Add(new PeacockSOInfo { startDate = EstimatedServerTime.UTCNow() + 3600 });
                handler.LoadOrRefreshTimers();
                Assert.False(timer.gameObject.activeSelf);
                // One saved and not ended: the badge shows with its countdown.
                PlayerPrefs.SetString("PlayerCache.player_flight_passes", "{\"0\":{\"endDate\":" + (EstimatedServerTime.UTCNow() + 3600) + "}}");
                handler.LoadOrRefreshTimers();
                Assert.True(timer.gameObject.activeSelf);

                timer.ShowFlightPass();
                Assert.Equal(MenuTimerScreens.FlightPassScreen, canvas.openScreen.name);
                // With isLastState set while the pass screen is open, the click leaves that
                // screen; after Close the same click opens the portal screen.
                PlayerDataManager.playerData.FlightPassData.isLastState = true;
                timer.ShowFlightPass();
                Assert.Equal(MenuTimerScreens.FlightPassScreen, canvas.openScreen.name);
                canvas.Close();
                timer.ShowFlightPass();
                Assert.Equal(MenuTimerScreens.PortalScreen, canvas.openScreen.name);
            }
            finally { CleanUp(timer, handler); Object.DestroyImmediate(canvas.gameObject); PlayerPrefs.DeleteKey("PlayerCache.player_flight_passes"); }
        }
    }
}
