/*
 * Creates a room for each mode on a map, as the menu does, and follows it into the map's game
 * scene. The room's custom properties name the mode, the game manager waits in the lobby with that
 * mode, and the current mode manager reports it. Starting the game and waiting past the start
 * delay must leave each mode's manager as its entry in started expects. Further tests run the Dine
 * and Dash timer to zero, use the sandbox's player menu, and check that a map without a manager
 * logs an exception and gets no managers. Every test ends in Leave, inside finally, so the static
 * registries start empty for the next.
 */
using System;
using System.Collections.Generic;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Modes
{
    /// <summary>
    /// A room made in a mode, on a map, as the menu's create button makes it (the creation handler's map and mode, set
    /// as the menu's hosting sets them): its game scene is the one host/ builds for the map, holding the
    /// mode's manager, which hears the match's moments.
    /// </summary>
    public class ModeTests
    {
        /// <summary>The main manager with its room manager, the scenes hooked as the program hooks them, and a room made.</summary>
        static void CreateRoom(EMap map, EGameMode mode) => HostRun.CreateRoom(HostRun.HookedMainManager(), map, mode);

        /// <summary>The game scene goes first (the mode unloads while its objects are there), then the players, the main manager and the room.</summary>
        static void Leave()
        {
            SceneManager.LoadScene(0);
            EngineLoop.RunFrame();
            // The values are copied into a list first, because removing from the dictionary while
            // enumerating it directly would throw.
            foreach (PlayableEntity player in new List<PlayableEntity>(PlayableEntity.PlayableEntities.Values))
            {
                // Each player is removed by user id from both static registries, so a later room
                // does not meet it again.
                PlayableEntity.PlayableEntities.Remove(player.UserID);
                PlayerController.PlayerControllers.Remove(player.UserID);
            }
            HostRun.LeaveTheRoom();
            Frames.Wait(0.1f);
        }

        /// <summary>What each mode's manager shows once the game has started (its hooks ran at the match's moments).</summary>
        static readonly Dictionary<EGameMode, Func<GameModeManager, bool>> started = new()
        {
            [EGameMode.DineAndDash] = mode => mode is DineAndDashManager dine && dine.dineAndDashOverlay.activeSelf && !dine.emergencyActive
                && dine.GameModeTimer < 300f && UnityEngine.Object.FindObjectOfType<GameModeUI>().Timer.text == Mathf.CeilToInt(dine.GameModeTimer).ToString(),
            [EGameMode.FowlPlay] = mode => mode is FowlPlayManager fowl && fowl.fowlPlayers.ContainsKey(PhotonNetwork.LocalPlayer.UserId),
            [EGameMode.HootAndSeek] = mode => mode is HootAndSeekManager hns && hns.GetCrosshair(2) != null && !hns.GetCrosshair(2).IsVisible() && hns.GetSetup() != null,
            [EGameMode.TrickOrTreat] = mode => mode is TrickOrTreatManager tot && tot.Setup != null && tot.attachedVillagers.Count == 0
                && tot.GameModeTimer < 300f && UnityEngine.Object.FindObjectOfType<GameModeUI>().Timer.text == Mathf.CeilToInt(tot.GameModeTimer).ToString(),
            [EGameMode.Tutorial] = mode => mode is TutorialManager && TutorialManager.TutorialStep == 0,
            [EGameMode.Corruption] = mode => mode is CorruptionManager && cleanMapShown,
            [EGameMode.Sandbox] = mode => mode is SandboxManager sandbox && !UIManager.Hud.HudGroup.IsVisible && sandbox.GetGameModeUISandbox() != null
                && !sandbox.GetSandboxPlayerSettingsMenu().IsOpen && sandbox.GetSandboxSettingHandler().gameObject.activeSelf,
        };

        /// <summary>
        /// Set only by the corruption manager's visual change event, which Prepare hooks. It
        /// becomes true once the map is shown uncorrupted.
        /// </summary>
        static bool cleanMapShown;

        /// <summary>What a mode's test sets before the game starts, to see its start.</summary>
        static void Prepare(GameModeManager mode)
        {
            // The step is set to 3 so that Tutorial's check for step 0 proves the game's start
            // reset it.
            TutorialManager.TutorialStep = 3;
            cleanMapShown = false;
            // The handler is hooked before StartGame so that the change raised at the start is
            // heard.
            if (mode is CorruptionManager corruption) corruption.OnVisualCorruptionChange += (corrupted, _) => cleanMapShown = !corrupted;
        }

        [Theory]
        [InlineData(EGameMode.DineAndDash)]
        [InlineData(EGameMode.FowlPlay)]
        [InlineData(EGameMode.HootAndSeek)]
        [InlineData(EGameMode.TrickOrTreat)]
        [InlineData(EGameMode.Tutorial)]
        [InlineData(EGameMode.Corruption)]
        [InlineData(EGameMode.Sandbox)]
        public void TheMenusModeReachesTheRoomAndItsGameSceneHoldsTheModesManagerWhichHearsTheMatch(EGameMode mode)
        {
            try
            {
                CreateRoom(EMap.GooseChapel, mode);
                // The mode travels to the room as its name in the custom properties.
                Assert.Equal(mode.ToString(), PhotonNetwork.CurrentRoom.CustomProperties[RoomManager.GameModeKey]);
                // The scene name is GameScene_ followed by the map's name.
                Assert.Equal("GameScene_GooseChapel", SceneManager.GetActiveScene().name);
                GameManager game = GameManager.Instance;
                Assert.True(game.IsInLobby());
                Assert.Equal(mode, game.modeOfPlay);
                GameModeManager manager = GameModeHandler.currentGameMode;
                Assert.Equal(mode, manager.GetGameMode());

                Prepare(manager);
                MapManager.Instance.StartGame();
                // The wait is the game manager's start delay plus 0.2 seconds of margin.
                Frames.Wait(game.startGameDelay + 0.2f);
                Assert.True(game.IsInGame());
                // Each mode is judged by its own entry. Dine and Dash and Trick or Treat also
                // compare the UI text with the timer rounded up, so 299.4 must show as 300.
                Assert.True(started[mode](manager));
            }
            finally
            {
                // The tutorial step is static, so it is put back to 0 even when an assertion
                // failed.
                TutorialManager.TutorialStep = 0;
                Leave();
            }
        }

        [Fact]
        public void ADineAndDashTimerCountsDownOnTheModesUiUntilZeroThenItsOverlayHides()
        {
            try
            {
                CreateRoom(EMap.GooseChapel, EGameMode.DineAndDash);
                var dine = (DineAndDashManager)GameModeHandler.currentGameMode;
                var heard = new List<float>();
                GameManager.Instance.OnGameTimer += heard.Add;
                MapManager.Instance.StartGame();
                Frames.Wait(GameManager.Instance.startGameDelay + 0.2f);
                Assert.True(dine.dineAndDashOverlay.activeSelf);
                // The last value heard through OnGameTimer lies between 299 and 300, just after
                // the countdown began.
                Assert.InRange(heard[^1], 299f, 300f);

                // With half a second left and a second of frames, the timer stops at 0 rather than
                // going negative. The last value heard and the UI's "0" agree, and the overlay
                // hides.
                dine.GameModeTimer = 0.5f;
                Frames.Wait(1f);
                Assert.Equal(0f, dine.GameModeTimer);
                Assert.Equal(0f, heard[^1]);
                Assert.Equal("0", UnityEngine.Object.FindObjectOfType<GameModeUI>().Timer.text);
                Assert.False(dine.dineAndDashOverlay.activeSelf);
            }
            finally { Leave(); }
        }

        [Fact]
        public void TheSandboxPlayersMenuKeepsTheLocalPlayerOnRemovalAndItsLifeButtonPressedTwiceKillsThenRevives()
        {
            try
            {
                CreateRoom(EMap.GooseChapel, EGameMode.Sandbox);
                var sandbox = (SandboxManager)GameModeHandler.currentGameMode;
                SandboxPlayerSettingsMenu menu = sandbox.GetSandboxPlayerSettingsMenu();
                // The menu's buttons are read by reflection from its private field allButtons, and
                // the test uses them by index.
                var buttons = (UnityEngine.UI.Button[])typeof(SandboxPlayerSettingsMenu)
                    .GetField("allButtons", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(menu);
                PlayableEntity local = PlayerManager.LocalEntity;
                var deaths = new List<PlayableEntity>();
                GameManager.Instance.OnPlayerDeath += (_, _, killed) => deaths.Add(killed);

                menu.OpenLocalPlayerMenu();
                Assert.True(menu.IsSettingsPanelOpenForEntity(local));
                // Button 6 is not interactable for the local player. onClick.Invoke runs its
                // listeners anyway, and the local player and its open panel stay in place.
                Assert.False(buttons[6].interactable);
                buttons[6].onClick.Invoke();
                Frames.Wait(0.1f);
                Assert.True(local != null && menu.IsSettingsPanelOpenForEntity(local));

                // Button 5 toggles life. The first click kills the local player and raises one
                // death. The second revives it without raising another.
                buttons[5].onClick.Invoke();
                Assert.True(local.IsDead);
                Assert.Equal(new[] { local }, deaths);
                buttons[5].onClick.Invoke();
                Assert.False(local.IsDead);
                Assert.Single(deaths);

                menu.CloseSettingsPanel();
                Assert.False(menu.IsOpen);
            }
            finally { Leave(); }
        }

        [Fact]
        public void ARoomOnAMapWithNoManagerGetsNoGameSceneAndTheErrorNamesTheMap()
        {
            var errors = new List<string>();
            // Only messages of type Exception are collected; other log types are ignored.
            void OnLog(string message, string stack, LogType type) { if (type == LogType.Exception) errors.Add(message); }
            Application.logMessageReceived += OnLog;
            try
            {
                // The Airship scene still loads. The exception names the map and the expected
                // AirshipManager type, and neither the map manager nor the game manager exists.
                CreateRoom(EMap.Airship, EGameMode.Classic);
                Assert.Equal("GameScene_Airship", SceneManager.GetActiveScene().name);
                Assert.Contains(errors, message => message.Contains("the map Airship has no manager (AirshipManager)"));
                Assert.Null(MapManager.Instance);
                Assert.Null(GameManager.Instance);
            }
            finally
            {
                Application.logMessageReceived -= OnLog;
                Leave();
            }
        }
    }
}
