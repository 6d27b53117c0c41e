/*
 * Checks the daily login panel, which has seven day slots, each with a check mark and a blocker,
 * plus claim buttons, countdown texts and a notification object. UpdateRewardPanel takes a day
 * index and a number of seconds until unlock; these tests pass -1 for an unlocked reward.
 * OpenPanels then lays out the slots, and one frame runs before anything is checked. Panel builds
 * the slots from prefabs, clears every check mark, and activates the slots before the panel
 * itself.
 */
using System;
using System.Linq;
using System.Reflection;
using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class DailyLoginManagerTests
    {
        /// <summary>The daily login panel as the menu holds it, with its seven day slots.</summary>
        private static DailyLoginManager Panel()
        {
            var panel = UIParts.Prefab<DailyLoginManager>("Daily Login");
            panel.items = Enumerable.Range(0, 7).Select(day => UIParts.Prefab<DailyUnlockRewardHandler>("Day " + day)).ToArray();
            foreach (var item in panel.items)
            {
                item.checkMark.SetActive(false);
                item.gameObject.SetActive(true);
            }
            panel.gameObject.SetActive(true);
            return panel;
        }

        [Fact]
        public void OpeningShowsTheDaysBeforeAsRedeemedTodayAsAvailableAndCountsDownToTheUnlock()
        {
            DailyLoginManager panel = Panel();
            // With index 2 and 125 seconds, slot 1 is checked, slot 2 is open but unchecked and
            // slot 3 is blocked. The claim button is hidden, and 125 seconds shows as 02:05 (2 ×
            // 60 + 5).
            panel.UpdateRewardPanel(2, 125);

            panel.OpenPanels();
            EngineLoop.RunFrame();

            Assert.True(panel.items[1].checkMark.activeSelf);
            Assert.False(panel.items[2].blocker.activeSelf);
            Assert.False(panel.items[2].checkMark.activeSelf);
            Assert.True(panel.items[3].blocker.activeSelf);
            Assert.False(panel.initialLoginRewardClaimButton.gameObject.activeSelf);
            Assert.False(panel.notificationObj.activeSelf);
            Assert.Equal("02:05", panel.initialLoginRewardClaimButtonDisabledTimer.text);
            // The treasure glyph counts days from one, so index 2 reads Day 3.
            Assert.Equal("Day 3", ((TMP_Text)Fields.Get(panel.initialTreasureGlyphHandler, "currencyCount")).text);

            panel.UpdateRewardPanel(2, -1);
            // After the update to -1, the test waits one second and then checks that the claim
            // button is shown.
            Frames.Wait(1);
            Assert.True(panel.initialLoginRewardClaimButton.gameObject.activeSelf);
        }

        [Fact]
        public void AnAlreadyRedeemedDayMovesThePanelOnAndAnUnlockedRewardCanBeClaimed()
        {
            DailyLoginManager panel = Panel();
            // Slot 4 is already checked before opening, so the panel moves on to index 5. Because
            // -1 means unlocked, the claim button is shown and clickable, the notification
            // appears, and the loop timer stays hidden.
            panel.items[4].checkMark.SetActive(true);
            panel.UpdateRewardPanel(4, -1);

            panel.OpenPanels();
            EngineLoop.RunFrame();

            Assert.Equal(5, panel.lastRewardIndex);
            Assert.True(panel.items[4].checkMark.activeSelf);
            Assert.False(panel.items[5].blocker.activeSelf);
            Assert.True(panel.initialLoginRewardClaimButton.gameObject.activeSelf);
            Assert.True(panel.initialLoginRewardClaimButton.interactable);
            Assert.True(panel.notificationObj.activeSelf);
            Assert.False(panel.loopLoginRewardClaimButtonDisabledTimer.gameObject.activeSelf);
        }
    }
}
