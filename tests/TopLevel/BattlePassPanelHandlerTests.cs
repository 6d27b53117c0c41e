/*
 * Builds BattlePassPanelHandler and BattlePassTabHandler by hand, with Parts.Fill and Set putting
 * their fields in place. It checks the tabs the panel makes on opening and a tab's notification
 * after Initialize. The first test writes two passes into PlayerDataManager.playerData, activates
 * the panel, waits half a second and asserts that no errors were collected. The finally blocks
 * reset the player data and destroy the built objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class BattlePassPanelHandlerTests
    {
        /// <summary>
        /// A ModularUIButtonHandler on a new child, with a five-entry colorLibrary of default
        /// colors and an empty array for each of its three object groups.
        /// </summary>
        internal static ModularUIButtonHandler Button(Component parent, string name)
        {
            GameObject go = Parts.Child(parent, name);
            var button = Parts.Fill(go.AddComponent<ModularUIButtonHandler>());
            button.colorLibrary = new Color[5];
            foreach (string group in new[] { "selectedObjs", "nonSelectedObjs", "inactiveObjs" }) Set(button, group, new GameObject[0]);
            return button;
        }

        [Fact]
        public void OnOpenThePanelReadsThePlayersPassesAndMakesTabsOnlyForTheRunningOne()
        {
            var prefabs = Frames.Inactive("prefabs");
            var tabObject = new GameObject("tab");
            tabObject.transform.SetParent(prefabs.transform);
            // The tab prefab, with its FullScreenTabUIButtonHandler child set as tabHandler; the
            // panel is given it as flightPassTabPrefab.
            var tab = Parts.Fill(tabObject.AddComponent<BattlePassTabHandler>());
            var tabButton = Parts.Fill(Parts.Child(tab, "tabButton").AddComponent<FullScreenTabUIButtonHandler>());
            Set(tab, "tabHandler", tabButton);
            GameObject go = Frames.Inactive("battlePass");
            var panel = Parts.Fill(go.AddComponent<BattlePassPanelHandler>());
            Set(panel, "flightPassTabPrefab", tab);
            foreach (string name in new[] { "setActiveButtonModular", "purchaseButtonModular" }) Set(panel, name, Button(panel, name));
            Set(panel, "passRewards", new BattlePassRewardHandler[0]);
            Set(panel, "archiveHandlers", new BattlePassArchiveHandler[0]);
            Set(panel, "currencyHandlers", new CurrencyCustomizationHandler[0]);
            Set(panel, "infoPages", new GameObject[0]);
            // Spring ends one day (86400 s) from now and winter ended 30 days (2,592,000 s) ago,
            // so only spring is running.
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            PlayerDataManager.playerData.flightPass["spring"] = new FlightPass { id = "spring", name = "Spring Flight", endDate = now + 86400, rewards = new Dictionary<string, FlightPassReward>() };
            PlayerDataManager.playerData.flightPass["winter"] = new FlightPass { id = "winter", name = "Winter Flight", endDate = now - 86400 * 30, rewards = new Dictionary<string, FlightPassReward>() };
            using var errors = new Faults();
            try
            {
                go.SetActive(true);
                Frames.Wait(0.5f);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
                Assert.False(((GameObject)Get(panel, "loadingObj")).activeSelf);
                // The true argument includes inactive tabs, so every tab under tabContainer is
                // checked.
                var tabs = ((Transform)Get(panel, "tabContainer")).GetComponentsInChildren<BattlePassTabHandler>(true);
                // The current pass's tab comes first; as a running pass it gets a second, untracked one.
                Assert.All(tabs, t => Assert.Equal("spring", t.FlightPass.Id));
                Assert.Equal("Spring Flight", ((TMPro.TMP_Text)Get(tabs[0].TabHandler, "headerText")).text);
                // Spring's end is 86400 s ahead and only moments have passed, so the time left is
                // just under a day, shown as 23 hours and 59 minutes.
                Assert.Equal("23 hours and 59 minutes left", tabs[0].TabHandler.StatusText.text);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                // A fresh PlayerData drops both passes so later tests don't see them.
                PlayerDataManager.playerData = new PlayerData();
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(prefabs);
            }
        }

        [Fact]
        public void ATabFirstInitializedForAPassWithClaimsShowsItsNotification()
        {
            var tab = Parts.Fill(new GameObject("tab").AddComponent<BattlePassTabHandler>());
            Set(tab, "tabHandler", Parts.Fill(Parts.Child(tab, "tabButton").AddComponent<FullScreenTabUIButtonHandler>()));
            var panel = Parts.Fill(Frames.Inactive("battlePass").AddComponent<BattlePassPanelHandler>());
            Set(panel, "flightPassTabs", new Dictionary<string, BattlePassTabHandler> { ["spring"] = tab });
            Set(panel, "selectedPass", "spring");
            var pass = new FlightPass { id = "spring", endDate = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400, rewards = new Dictionary<string, FlightPassReward>(), claimedRewardKeys = new[] { "1" } };
            try
            {
                // The tab is initialized against a panel that already maps spring to it and has
                // spring selected. The pass has no rewards but one claimed key, "1", and the tab's
                // notification object ends up active.
                tab.Initialize(panel, pass, new GameObject("group").AddComponent<ToggleGroup>());
                Assert.True(((GameObject)Get(tab, "notification")).activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(tab.gameObject);
                Object.DestroyImmediate(panel.gameObject);
            }
        }
    }
}
