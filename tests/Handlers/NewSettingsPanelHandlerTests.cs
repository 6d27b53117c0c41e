/*
 * Runs the settings panel against a freshly created Photon room. The first test searches and sorts
 * the role squares and checks which are shown, their order and which square stays selected. The
 * second sends the panel's settings and checks what lands in the room's game settings and which
 * values become the last valid ones. Each test connects, creates a room, adds a room client and
 * runs one frame before calling the panel, and disconnects in finally.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers;
using Handlers.SettingsHandler;
using Objects;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class NewSettingsPanelHandlerTests
    {
        [Fact]
        public void SortingTheRolesWhileSearchingShowsTheRolesFoundByShownOrRoomNameOrdersThemByFactionAndKeepsTheHoveredOneSelected()
        {
            var panel = UIParts.Prefab<NewSettingsPanelHandler>("settings panel");
            var eventSystem = new GameObject("event system").AddComponent<EventSystem>();
            var sorting = (CycleSettingHandler)Get(panel, "roleSortingHandler");
            // With the label set to "sort", the display is expected to read "Faction sort", the
            // first entry joined with the label.
            sorting.strCollection = new[] { "Faction", "Name", "Difficulty" };
            sorting.clickableLabel.text = "sort";
            // The square's prefab is an asset, not a square in the scene.
            ((Component)Get(panel, "roleSettingPrefab")).gameObject.SetActive(false);
            Set(panel, "gamepadNavHelper", Parts.Child(panel, "navigation").AddComponent<GamepadNavHelper>());
            RoleSquareSettingsHandler Square(RoleType type, string shown, bool hovered)
            {
                var square = UIParts.Prefab<RoleSquareSettingsHandler>(type.ToString());
                square.RoleType = type;
                square.RoleSettingsTextShower.text = shown;
                ((GameObject)Get(square, "togglerHoverIndicator")).SetActive(hovered);
                square.gameObject.SetActive(true);
                return square;
            }
            // None first, then by faction: Dodo a survivor, Goose crew, Preacher a duck.
            // Shown under another name than the room's (its type's): found by either.
            var dodo = Square(RoleType.Dodo, "Dreamer", false);
            var goose = Square(RoleType.Goose, "Goose", true);
            var preacher = Square(RoleType.Preacher, "Preacher", false);
            var none = Square(RoleType.None, "Dull", false);
            Set(panel, "allRoles", new List<RoleSquareSettingsHandler> { preacher, goose, dodo, none });
            ((TMP_InputField)Get(panel, "roleSearchInput")).text = "do";
            panel.gameObject.SetActive(true);
            PhotonNetwork.ConnectToRegion("eu");
            PhotonNetwork.CreateRoom("roles");
            new GameObject("room client").AddComponent<Velnodex.RoomClient>();
            EngineLoop.RunFrame();
            try
            {
                panel.SortRoles();

                Assert.Equal("Faction sort", sorting.displayHandler.text);
                Assert.True(dodo.gameObject.activeSelf);
                Assert.False(goose.gameObject.activeSelf);
                Assert.False(preacher.gameObject.activeSelf);
                Assert.False(none.gameObject.activeSelf);
                // The list is reordered in place, so preacher, goose, dodo, none becomes none,
                // dodo, goose, preacher.
                Assert.Equal(new[] { none, dodo, goose, preacher }, (List<RoleSquareSettingsHandler>)Get(panel, "allRoles"));
                Assert.Same(goose.TogglerGameObject(), eventSystem.currentSelectedGameObject);
            }
            finally
            {
                PhotonNetwork.Disconnect();
            }
        }
    
        [Fact]
        public void SendingTheSettingsSavesAChangedRoleIntoTheRoomAndTakesTheModesValuesAsTheLastValidOnes()
        {
            var panel = UIParts.Prefab<NewSettingsPanelHandler>("settings panel");
            ((Component)Get(panel, "roleSettingPrefab")).gameObject.SetActive(false);
            Set(panel, "gamepadNavHelper", Parts.Child(panel, "navigation").AddComponent<GamepadNavHelper>());
            new GameObject("menu").AddComponent<UIMenuHandler>();
            panel.allGameModeHandlers = new Dictionary<EGameMode, GameModeHandler>();
            GameModeHandler Mode(EGameMode type)
            {
                var mode = Frames.Inactive(type.ToString()).AddComponent<GameModeHandler>();
                mode.mode = type;
                panel.allGameModeHandlers[type] = mode;
                return mode;
            }
            // The Host mode is registered, but the current mode is Classic, so the 12 set on
            // Classic is the value max players must take.
            Mode(EGameMode.Host);
            panel.currentGameModeHandler = Mode(EGameMode.Classic);
            panel.currentGameModeHandler.SetSetting("MaxPlayers", 12);
            var maxPlayers = UIParts.Prefab<SettingObjectHandler>("max players");
            maxPlayers.id = "MaxPlayers";
            maxPlayers.SetActive(true);
            panel.allSettingsObjectHandlers = new List<SettingObjectHandler> { maxPlayers };
            var goose = UIParts.Prefab<RoleSquareSettingsHandler>("goose");
            goose.RoleType = RoleType.Goose;
            // These are the square's values. The room below holds Goose with caps 4 and 15, so
            // after sending, the room must hold 5, 15, 1 and 3 instead.
            goose.SetValue(new RoleSetting { MinPlayersCap = 5, MaxPlayersCap = 15, MinRP = 1, NumOfRolePointsNeeded = 3 });
            goose.SetActive(true);
            Set(panel, "allRoles", new List<RoleSquareSettingsHandler> { goose });
            panel.gameObject.SetActive(true);
            PhotonNetwork.ConnectToRegion("eu");
            PhotonNetwork.CreateRoom("settings");
            new GameObject("room client").AddComponent<Velnodex.RoomClient>();
            EngineLoop.RunFrame();
            // The room's game settings are read after the frame above and edited before sending.
            var room = Velnodex.RoomClient.CurrentRoom.GameSettings;
            room.RoleSettings.Add(new RoleSetting { Type = RoleType.Goose, MinPlayersCap = 4, MaxPlayersCap = 15 });
            // NumberOfDucks is set to -1 before sending, and afterwards the ducks slider is
            // expected not to be interactable.
            room.NumberOfDucks = -1;
            try
            {
                panel.SendSettings();

                var saved = room.GetRoleSetting(RoleType.Goose);
                Assert.Equal((5, 15, 1, 3), (saved.MinPlayersCap, saved.MaxPlayersCap, saved.MinRP, saved.NumOfRolePointsNeeded));
                // The goose square's last valid value is its NumOfRolePointsNeeded of 3, and max
                // players takes 12 from the Classic mode.
                Assert.Equal(3, goose.lastValidSetting);
                Assert.Equal(12, maxPlayers.lastValidSetting);
                Assert.False(panel.numberOfDucksSlider.slider.interactable);
            }
            finally
            {
                PhotonNetwork.Disconnect();
            }
        }
    }
}
