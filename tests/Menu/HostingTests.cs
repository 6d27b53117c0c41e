/*
 * Each test drives the program from its start to the menu by clicks and key presses, then follows
 * one hosting path, polling the two state checks through RunUntil until they hold or the limit
 * runs out. The active scene's name is read before anything starts, and the finally block passes
 * it to Leave, so even a failed assertion returns the next test to the same scene. Where a Faults
 * collector is used, it is declared with using, so it is disposed after that finally block, and
 * each such test ends by asserting it caught nothing.
 */
using System.Collections.Generic;
using Handlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.LoadingSceneHandlers;
using Handlers.LoginSceneHandlers;
using Handlers.MenuSceneHandlers;
using Handlers.QuickPlayHandler;
using Host;
using Managers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Menu
{
    /// <summary>
    /// From the start by a player's clicks: the hosting screens (a mode, a map, Host), quick play's mode tiles and the
    /// create-game screen's Find, the menu after a leave, and a leave from every map's room.
    /// </summary>
    public class HostingTests
    {
        /// <summary>
        /// Instance is checked first, so this returns false rather than throwing while no
        /// GameManager exists, as during a scene load.
        /// </summary>
        static bool InLobby() => GameManager.Instance != null && GameManager.Instance.IsInLobby();

        /// <summary>
        /// All three must hold: the room's GameManager gone, the menu's first screen, and the menu
        /// handler present. A room that is half torn down does not pass.
        /// </summary>
        static bool OnTheMenu() => GameManager.Instance == null && scr_MenuManager.I.currentMenu == 0 && MenuSceneHandler.Instance != null;

        /// <summary>
        /// The second argument is the name of a private field on the handler, such as
        /// "mapNameText", not text to look for.
        /// </summary>
        static string Shown(CreateGameHandler create, string text) => ((TMP_Text)Fields.Get(create, text)).text;

        [Fact]
        public void APlayerPicksAModeAndAMapHostsTheRoomOnThemAndAfterALeaveTheKeptChoiceMakesTheNextRoom()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var faults = new Faults();
            try
            {
                StartToTheMenu();
                MenuSceneHandler menu = MenuSceneHandler.Instance;
                Click(StartSettings.HostPlaces["Host Game"]);
                Assert.NotNull(Object.FindObjectOfType<ModeSelectHandler>());
                // A mode that can't be played: its bubble is locked, a click on it leaves the screen as it is.
                ClickOn("Knockout Bubble");
                Assert.Null(Object.FindObjectOfType<CreateGameHandler>());
                // The selection is still the Classic the start left, because the locked bubble
                // changed nothing.
                Assert.Equal(EGameMode.Classic, menu.GetSelectedGamemode());

                ClickOn("HootAndSeek Bubble");
                CreateGameHandler create = Object.FindObjectOfType<CreateGameHandler>();
                // Both labels are compared in one tuple: picking the mode shows the default map
                // GooseChapel next to it.
                Assert.Equal(("HootAndSeek", "GooseChapel"), (Shown(create, "modeNameText"), Shown(create, "mapNameText")));
                Assert.Equal(EGameMode.HootAndSeek, menu.GetSelectedGamemode());
                Click(StartSettings.HostPlaces["Change Map"]);
                ClickOn("Lounge Tile");
                Assert.Equal("Lounge", Shown(create, "mapNameText"));
                // The tile's map name "Lounge" maps to the scene "GameScene_Lounge".
                Assert.Equal("GameScene_Lounge", menu.ReturnLevelSelectedScene());

                Click(StartSettings.HostPlaces["Host"]);
                Assert.True(RunUntil(InLobby, 120));
                Assert.Equal((EMap.Lounge, EGameMode.HootAndSeek), (MainManager.I.GetCurrentMap(), MainManager.I.roomManager.GetCurrentGameMode()));
                // Beyond the stored mode value, the running mode object must be the Hoot and Seek
                // manager's type.
                Assert.IsType<HootAndSeekManager>(GameModeHandler.currentGameMode);

                // Left, the room is made again on the choice the game creator (which lived on) keeps: Enter, as at the start.
                Click(MatchScene.LeaveButton);
                Assert.True(RunUntil(OnTheMenu, 120));
                // No mode or map is picked again here: the check after the lobby proves the
                // earlier choice was kept across the leave.
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(InLobby, 120));
                Assert.Equal((EMap.Lounge, EGameMode.HootAndSeek), (MainManager.I.GetCurrentMap(), MainManager.I.roomManager.GetCurrentGameMode()));
                Assert.True(faults.Count == 0, string.Join("\n", faults));
            }
            finally { Leave(startScene); }
        }

        [Fact]
        public void AfterALeaveTheMenuIsTheOneTheStartBuiltAndWhatLivesOnIsNotMadeTwice()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var faults = new Faults();
            try
            {
                StartToTheMenu();
                (InputManager input, MainManager main, GameCreator creator) = (InputManager.I, MainManager.I, GameCreator.Instance);
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(InLobby, 120));
                Click(MatchScene.LeaveButton);
                Assert.True(RunUntil(OnTheMenu, 120));
                // A click on nothing on the menu does nothing: still the menu, no room.
                Click(new Rect(1500, 1000, 1, 1));
                Assert.True(OnTheMenu() && !Photon.Pun.PhotonNetwork.InRoom);

                // UnityEngine.Object equality compares instances, so a rebuilt manager of the same
                // type fails here.
                Assert.Equal((input, main, creator), (InputManager.I, MainManager.I, GameCreator.Instance));
                // Passing true includes inactive objects, so a disabled duplicate made by the
                // scene reload is still counted.
                Assert.Single(Object.FindObjectsOfType<InputManager>(true));
                Assert.Single(Object.FindObjectsOfType<scr_MenuManager>(true));
                Assert.Single(Object.FindObjectsOfType<GameCreator>(true));
                Assert.Single(Object.FindObjectsOfType<GlobalPanelsHandler>(true));
                Assert.Single(Object.FindObjectsOfType<global::Handlers.CommonHandlers.ClientSettings>(true));
                Assert.Single(Object.FindObjectsOfType<ChatManager>(true));
                Assert.True(Object.FindObjectOfType<LoadingSceneHandler>().isLoaded);
                Assert.NotNull(GlobalPanelsHandler.Instance.ClientSettingsPanel);
                Assert.NotNull(Object.FindObjectOfType<UIHelper>());
                Click(StartSettings.MenuButtons["Quit"]);
                // The run goes on after Quit, which is only recorded as requested, so the shop can
                // still be opened next.
                Assert.True(EngineLoop.QuitRequested);
                // The shop, first shown after the leave, lists the backend's offers (its pack's template lived on with it).
                Click(StartSettings.MenuButtons["Shop"]);
                EngineLoop.RealTime = true;
                Assert.True(RunUntil(() => Object.FindObjectsOfType<ShopPackHandler>().Length == 3, 300));
                Assert.True(faults.Count == 0, string.Join("\n", faults));
            }
            finally { Leave(startScene); }
        }

        [Fact]
        public void QuickPlaysModeTilesPickTheModeItSearchesALockedOneStaysUnpickedAndFindOpensFromTheModesLevel()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                MenuSceneHandler menu = MenuSceneHandler.Instance;
                // This is a local function, so each call reads the handler's private options anew
                // and reflects the latest search.
                QuickPlayOptions Searched() => (QuickPlayOptions)Fields.Get(MainManager.I.qpHandler, "_currentOptions");
                // Hoot and Seek needs level 10: the player (level 0) can't pick it.
                ClickOn("HootAndSeek Tile");
                Assert.Equal(EGameMode.Classic, menu.GetSelectedGamemode());
                ClickOn("Draft Tile");
                Assert.Equal(EGameMode.Draft, menu.GetSelectedGamemode());
                // The selected mark moves with the pick: it is on Draft's tile and off Classic's.
                Assert.True(GameObject.Find("Draft Tile").GetComponent<QuickPlayGameModeObject>().SelectedImage.enabled);
                Assert.False(GameObject.Find("Classic Tile").GetComponent<QuickPlayGameModeObject>().SelectedImage.enabled);
                Click(StartSettings.MenuButtons["Quick Play"]);
                Assert.Equal((byte)EGameMode.Draft, Searched().GameMode);
                // The first popup button dismisses the one-button popup that the search opened.
                Click(StartSettings.PopupButtons[0]);

                // On the create-game screen, Find searches the mode picked there, from the level quick play asks for it.
                Click(StartSettings.HostPlaces["Host Game"]);
                ClickOn("HootAndSeek Bubble");
                HostFindHandler find = Object.FindObjectOfType<HostFindHandler>();
                // With Hoot and Seek picked, Find is disabled and its label gives the unlock
                // level.
                Assert.False(find.findButtonObj.interactable);
                Assert.Equal("Level 10", find.findButtonUnlockLevelText.GetComponent<TMP_Text>().text);
                Click(StartSettings.HostPlaces["Find"]);
                // A click on the disabled Find starts no new search: the options still hold Draft
                // from the quick play above.
                Assert.Equal((byte)EGameMode.Draft, Searched().GameMode);
                Click(StartSettings.HostPlaces["Change Mode"]);
                ClickOn("Classic Bubble");
                Assert.True(find.findButtonObj.interactable);
                // After Classic is picked, the unlock label's object is deactivated, not just
                // emptied.
                Assert.False(find.findButtonUnlockLevelText.activeSelf);
                Click(StartSettings.HostPlaces["Find"]);
                Assert.Equal((byte)EGameMode.Classic, Searched().GameMode);
                // A Find that reaches the search ends in the same one-button popup as quick play.
                Assert.True(GlobalPanelsHandler.Instance.IsPopupActive(GenericPopupHandler.PopupVariant.OneButton));
            }
            finally { Leave(startScene); }
        }

        [Fact]
        public void ASandboxRoomMadeWithItsInfoIsTravelledToAndJoinedThroughThePublicConnection()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // The room is made by calling the menu handler directly, with a fresh SandboxInfo
                // and no clicks.
                MenuSceneHandler.Instance.CreateRoomNew(false, false, EGameMode.Sandbox, EMap.GooseChapel, null, new global::Objects.SandboxInfo());
                // The room is made at once; the sandbox's step then travels to it through the public connection.
                Assert.True(Photon.Pun.PhotonNetwork.InRoom);
                // The room name recorded as last joined must equal the public connection's room
                // name.
                Assert.Equal(GameCreator.LastJoinedRoom, DisconnectRooms.Instance.PublicConnected.roomName);
                Assert.True(RunUntil(InLobby, 120));
                Assert.Equal(EGameMode.Sandbox, MainManager.I.roomManager.GetCurrentGameMode());
            }
            finally { Leave(startScene); }
        }

        [Fact]
        public void EveryMapsRoomHostedFromItsTileIsLeftWithTheHudsLeaveAndTheMenuComesBackWithoutAFault()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var faults = new Faults();
            try
            {
                StartToTheMenu();
                // The loop relies on the enum's order: every value from GooseChapel up to, but not
                // including, Custom gets its own room, one after another in the same run.
                for (EMap map = EMap.GooseChapel; map < EMap.Custom; map++)
                {
                    HostRoom(EGameMode.Classic, map);
                    // The map's name is the failure message, so a timeout names the map whose room
                    // did not reach its lobby.
                    Assert.True(RunUntil(InLobby, 120), map.ToString());
                    Assert.Equal(map, MainManager.I.GetCurrentMap());
                    Click(MatchScene.LeaveButton);
                    // Each pass must be back on the menu before the next map is hosted, since the
                    // next HostRoom starts from there.
                    Assert.True(RunUntil(OnTheMenu, 120), map.ToString());
                }
                Assert.True(faults.Count == 0, string.Join("\n", faults));
            }
            finally { Leave(startScene); }
        }
    }
}
