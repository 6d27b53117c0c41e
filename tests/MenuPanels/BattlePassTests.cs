/*
 * Checks that the battle pass panel pages its archived passes two at a time, with two archive
 * handlers on one page. The three passes are also added to the player's archived flight passes,
 * shared state that the finally block clears again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.MenuPanels
{
    public class BattlePassTests
    {
        [Fact]
        public void TheArchivesArePagedTwoAtATimeAndAPageStepPastEitherEndChangesNothing()
        {
            var panel = UIParts.Prefab<BattlePassPanelHandler>("battle pass");
            var handlers = new[] { UIParts.Prefab<BattlePassArchiveHandler>("archive 1"), UIParts.Prefab<BattlePassArchiveHandler>("archive 2") };
            // Two handlers set how many passes fit on one page, so the three passes make two
            // pages.
            Set(panel, "archiveHandlers", handlers);
            var flights = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.ArchivedFlightPass;
            var archived = new Dictionary<string, FlightPass>();
            foreach (string id in new[] { "spring", "summer", "autumn" })
                archived[id] = flights[id] = new FlightPass { id = id, name = id, rewards = new Dictionary<string, FlightPassReward>() };
            Set(panel, "archivedPasses", archived);
            try
            {
                // Stepping back from the first page is ignored, so the paging text is never
                // written.
                panel.SwitchArchivePage(false);
                Assert.Equal("", ((TMP_Text)Get(panel, "archivePagingText")).text ?? "");

                panel.SwitchArchivePage(true);
                Assert.Equal("2/2", ((TMP_Text)Get(panel, "archivePagingText")).text);
                Assert.True(handlers[0].gameObject.activeSelf);
                Assert.Equal("autumn", handlers[0].FlightPass.Id);
                // The second page holds only autumn, so the second handler is hidden.
                Assert.False(handlers[1].gameObject.activeSelf);
                Assert.True(((Button)Get(panel, "upArrowButton")).gameObject.activeSelf);
                Assert.False(((Button)Get(panel, "downArrowButton")).gameObject.activeSelf);

                // Stepping on from the last page leaves autumn where it is.
                panel.SwitchArchivePage(true);
                Assert.Equal("autumn", handlers[0].FlightPass.Id);
                panel.SwitchArchivePage(false);
                Assert.Equal("1/2", ((TMP_Text)Get(panel, "archivePagingText")).text);
                Assert.Equal(new[] { "spring", "summer" }, new[] { handlers[0].FlightPass.Id, handlers[1].FlightPass.Id });
                Assert.False(((Button)Get(panel, "upArrowButton")).gameObject.activeSelf);
            }
            finally { flights.Clear(); }
        }
    }
}
