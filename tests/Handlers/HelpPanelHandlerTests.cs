/*
 * Exercises the help panel in three tests. Opening it with a room fills the info page with the
 * room code and max-player line and raises its opened event. Copying puts the code in the system
 * clipboard and the settings popup, and toggling hides the code's container. The second test
 * builds the draft role lists and checks that hiding the regular goose moves its entry from
 * available to unavailable. The third walks the tab buttons and checks which page, border and
 * room-code block each one shows, with and without a new settings panel in the scene.
 */
using System;
using System.Linq;
using Handlers.SettingsHandler;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class HelpPanelHandlerTests
    {
        [Fact]
        public void OpeningTheHelpShowsTheRoomsCodeAndMaxPlayersOnItsInfoPageAndTheCodeCopiesAndHides()
        {
            // The settings handler, goose chance, role panel, popup text and setups menu are set
            // up before the panel opens, and the popup text is read back after the copy.
            var settings = new GameObject("settings").AddComponent<global::Handlers.SettingsHandler.SettingsHandler>();
            settings.gooseChance = new GameObject("goose chance").AddComponent<RoleChanceHandler>();
            settings.rolePanel = new GameObject("role panel");
            Set(settings, "helpPopupText", new GameObject("popup").AddComponent<TextMeshProUGUI>());
            new GameObject("setups").AddComponent<SetupsMenu>().MapFeatures = new GameObject("map features");
            var help = UIParts.Prefab<HelpPanelHandler>("help panel");
            var info = new GameObject("info");
            info.SetActive(false);
            // Only the inactive info page is registered as a container, and opening the panel is
            // expected to make it active.
            Set(help, "containers", new[] { info });
            Set(help, "gamepadNavHelper", Parts.Child(help, "navigation").AddComponent<GamepadNavHelper>());
            help.gameObject.SetActive(true);
            bool opened = false;
            help.OnHelpPanelOpened += () => opened = true;
            // Keeps the current room's game settings when a room exists, else the player's saved
            // settings, so the old max players and mode can be restored after 12 and Classic are
            // forced.
            var roomSettings = Velnodex.RoomClient.CurrentRoom?.GameSettings ?? PlayerDataManager.PlayerData.Settings;
            (int maxPlayers, EGameMode mode) = (roomSettings.MaxPlayers, roomSettings.CurrentGameMode);
            (roomSettings.MaxPlayers, roomSettings.CurrentGameMode) = (12, EGameMode.Classic);
            PhotonNetwork.ConnectToRegion("eu");
            // The room name has a colon and a space, which the info page and clipboard drop
            // ("ABCD7"), while the copy popup still contains the name as given.
            PhotonNetwork.CreateRoom("AB:CD 7");
            // The finally block puts back the max players and mode, disconnects and empties the
            // clipboard even when an assertion fails, since these outlive the test.
            try
            {
                help.OpenPanel();
                Assert.True(opened);
                Assert.True(info.activeSelf);
                Assert.Equal("ABCD7", ((TMP_Text)Get(help, "roomId")).text);
                // The expected line ends with the 12 forced on the settings above.
                Assert.Equal("Lobbies/MaxPlayers 12", ((TMP_Text)Get(help, "gamemodeAndMaxPlayersText")).text);
                Assert.False(help.showRegularGoose);

                help.CopyRoomId();
                Assert.Equal("ABCD7", GUIUtility.systemCopyBuffer);
                Assert.Contains("AB:CD 7", ((TMP_Text)Get(settings, "helpPopupText")).text);
                help.ToggleRoomCodeVisibility();
                Assert.False(((GameObject)Get(help, "roomIdContainer")).activeSelf);
            }
            finally
            {
                (roomSettings.MaxPlayers, roomSettings.CurrentGameMode) = (maxPlayers, mode);
                PhotonNetwork.Disconnect();
                GUIUtility.systemCopyBuffer = "";
            }
        }

        [Fact]
        public void HidingTheRegularGooseAfterTheRolesAreMadeMovesItsDraftEntryToTheUnavailableRoles()
        {
            var settings = new GameObject("settings").AddComponent<global::Handlers.SettingsHandler.SettingsHandler>();
            settings.gooseChance = new GameObject("goose chance").AddComponent<RoleChanceHandler>();
            var help = UIParts.Prefab<HelpPanelHandler>("help panel");
            // Role icon data and an icon child under the draft prefab's copy are supplied before
            // Initialize builds the draft entries.
            Set(help, "roleIconData", ScriptableObject.CreateInstance<RoleIconData>());
            new GameObject("icon", typeof(RectTransform), typeof(UnityEngine.UI.Image)).transform.SetParent(((DraftBanRoleHandler)Get(help, "draftBanRolePrefab")).copy.transform);
            Set(help, "gamepadNavHelper", Parts.Child(help, "navigation").AddComponent<GamepadNavHelper>());
            // The goose starts shown, so Initialize is expected to put its entry among the
            // available roles.
            help.showRegularGoose = true;
            help.gameObject.SetActive(true);
            help.Initialize();
            // Searches the named group's children, inactive ones included, for any entry whose
            // type is Goose.
            bool GooseIn(string group) => ((Transform)Get(help, group)).GetComponentsInChildren<DraftBanRoleHandler>(true).Any(d => d.type == RoleType.Goose);
            Assert.True(GooseIn("draftAvailableRoles"));

            // Hiding moves the entry rather than dropping it: it must leave the available group
            // and turn up in the unavailable one.
            help.HideRegularGooseRole();
            Assert.False(GooseIn("draftAvailableRoles"));
            Assert.True(GooseIn("draftUnavailableRoles"));
        }

        [Fact]
        public void TheHelpsTabsOpenTheirPagesWithTheRolesOnTheSabotagesPageWhileTheModesScreenIsThereAndOnlyTheRolesWithoutIt()
        {
            // Whether this settings panel exists decides which page the Roles tab opens; it is
            // destroyed partway through to test the other case.
            var settingsPanel = Parts.Lists(Frames.Inactive("settings panel").AddComponent<NewSettingsPanelHandler>());
            settingsPanel.gameObject.SetActive(true);
            new GameObject("event system").AddComponent<EventSystem>();
            var help = UIParts.Prefab<HelpPanelHandler>("help panel");
            // One child page per EHelpPanelButton name, in enum order, so each index of Shown()
            // matches one button; the six-element expectations below follow that order.
            var pages = Enum.GetNames(typeof(HelpPanelHandler.EHelpPanelButton)).Select(page => Parts.Child(help, page)).ToArray();
            Set(help, "containers", pages);
            help.gameObject.SetActive(true);
            var border = (GameObject)Get(help, "border");
            var code = (GameObject)Get(help, "roomIdContainer");
            bool[] Shown() => pages.Select(page => page.activeSelf).ToArray();

            help.SetContainerActive(HelpPanelHandler.EHelpPanelButton.Info);
            // Info shows page 0 together with the border and the room-code block.
            Assert.Equal(new[] { true, false, false, false, false, false }, Shown());
            Assert.True(border.activeSelf);
            Assert.True(code.activeSelf);
            help.SetContainerActive(HelpPanelHandler.EHelpPanelButton.Roles);
            // With the settings panel present, Roles opens page 2 and hides both the border and
            // the code.
            Assert.Equal(new[] { false, false, true, false, false, false }, Shown());
            Assert.False(border.activeSelf);
            Assert.False(code.activeSelf);
            help.SetContainerActive(HelpPanelHandler.EHelpPanelButton.Teams);
            Assert.Equal(new[] { false, false, false, false, false, true }, Shown());
            // Teams opens the last page and also shows the tlcTeamPanel.
            Assert.True(help.tlcTeamPanel.gameObject.activeSelf);

            UnityEngine.Object.DestroyImmediate(settingsPanel.gameObject);
            help.SetContainerActive(HelpPanelHandler.EHelpPanelButton.Mechanics);
            // With the settings panel gone, Mechanics shows no page at all.
            Assert.DoesNotContain(true, Shown());
            help.SetContainerActive(HelpPanelHandler.EHelpPanelButton.Roles);
            // Roles now opens page 1 instead of page 2.
            Assert.Equal(new[] { false, true, false, false, false, false }, Shown());
        }
    }
}
