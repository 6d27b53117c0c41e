/*
 * Checks that the event icon opens the popup for the claw machine set as the next festival, with
 * its localisation title, its content and two countdowns. With overrideEndTime set, the content is
 * shortened and the reset countdown is shown. Without it, the content appears whole, the reset
 * countdown is hidden and the close button is visible. The machine goes into the shared Globals
 * table and ConfigManager.NextEventTime is set; both are restored in finally.
 */
using System;
using Assets.Scripts.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class EventPopupTests
    {
        [Fact]
        public void TheEventIconOpensTheNextFestivalWithItsCountdownsAndAnEndTimeStripsTheLimitsFromItsText()
        {
            var popupGo = Frames.Inactive("event popup");
            var popup = Parts.Fill(popupGo.AddComponent<EventPopup>());
            var iconGo = Frames.Inactive("event icon");
            var icon = Parts.Fill(iconGo.AddComponent<EventTimeHandler>());
            Set(icon, "eventPopup", popup);
            popupGo.SetActive(true);
            iconGo.SetActive(true);
            DateTime now = DateTime.UtcNow;
            // The machine's window opens at the same moment as NextEventTime, 30 hours ahead, and
            // closes 60 hours ahead.
            var machine = new GachaMachine
            {
                machineId = "FEST", localisationTitle = "fest_title", localisationContent = "Double fun. +10% 3689.",
                availabilityDates = new GachaDateRange { startDate = new DateTimeOffset(now.AddHours(30)).ToUnixTimeMilliseconds(), endDate = new DateTimeOffset(now.AddHours(60)).ToUnixTimeMilliseconds() },
                overrideEndTime = true, festivalContent = new[] { new GachaContent { type = EGachaContent.BonusXP, value = 10 } },
            };
            Globals.Instance.clawMachines["FEST"] = machine;
            ConfigManager.NextEventTime = now.AddHours(30);
            try
            {
                icon.SetEvent(now.AddHours(30), Parts.Picture());
                icon.ShowEvent();
                EngineLoop.RunFrame();
                string Text(string field) => ((TMP_Text)Get(popup, field)).text;
                Assert.Equal("fest_title", Text("eventTitle"));
                // With the end time overridden, the content in this example is cut to the words
                // before the first full stop.
                Assert.Equal("Double fun", Text("eventContent"));
                Assert.True(((GameObject)Get(popup, "eventResetContainer")).activeSelf);
                // The countdown texts are compared only at their start and end.
                Assert.StartsWith("3891", Text("eventTimeText"));
                Assert.EndsWith("3665", Text("eventTimeText"));
                Assert.StartsWith("3897", Text("eventResetTimeText"));

                // Without an end time of its own the festival shows its text as written and no reset countdown.
                machine.overrideEndTime = false;
                // Showing again without running a frame in between is enough for these checks.
                icon.ShowEvent();
                Assert.Equal("Double fun. +10% 3689.", Text("eventContent"));
                Assert.False(((GameObject)Get(popup, "eventResetContainer")).activeSelf);
                Assert.True(((Button)Get(popup, "closeButton")).gameObject.activeSelf);
            }
            finally
            {
                Globals.Instance.clawMachines.Remove("FEST");
                ConfigManager.NextEventTime = DateTime.MinValue;
            }
        }
    }
}
