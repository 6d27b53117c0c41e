using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Objects.PlayerRoles.Classic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.Sandbox;
using Host;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Tests.Modes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Velnodex;
using Xunit;
using static Tests.HostRun;

namespace Tests.Roles
{
    /// <summary>The roles from the lobby's roles tab, and the sandbox's role and dummy, from the start.</summary>
    public class LobbyRolesTests
    {
        [Fact]
        public void TheRolesTurnedOnInTheRolesTabAreDealtAndTheLocalEsperDucksButtonWorksWhileOneTurnedOffAgainIsNot()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var errors = new Faults();
            try
            {
                GameManager game = StartToTheLobby(3);
                // F2 hides the room screen's online settings.
                Press("<Keyboard>/f2");
                Assert.False(RoomClient.Instance.OnlineHandler.transform.Find("VelnodexOnline").gameObject.activeSelf);

                Click(MatchScene.SettingsButton);
                Click(MatchScene.DucksUpButton);
                Click(MatchScene.NeutralsUpButton);
                Click(StartSettings.LobbyRolesTab);
                EngineLoop.RunFrame();
                // The Detective is turned on, then off again; the Pelican, a neutral, on.
                foreach (RoleType role in new[] { RoleType.EsperDuck, RoleType.Stalker, RoleType.Sheriff, RoleType.Detective, RoleType.Detective, RoleType.Pelican })
                    Click(StartSettings.LobbyRoleSquare(role));
                var settings = RoomClient.CurrentRoom.GameSettings;
                Assert.Equal(1, settings.NumberOfNeutrals);
                Assert.Equal(1, settings.GetRoleSetting(RoleType.EsperDuck).NumOfRolePointsNeeded);
                Assert.Equal(0, settings.GetRoleSetting(RoleType.Detective).NumOfRolePointsNeeded);
                Click(StartSettings.LobbyRolesTab);

                // A seed that deals the local player the EsperDuck (the one duck); the neutral's seat is the Pelican's.
                Seed(2);
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                Assert.Equal(new[] { RoleType.EsperDuck, RoleType.Pelican, RoleType.Sheriff, RoleType.Stalker },
                    game.playerEntities.Select(player => player.PlayerRole.RoleType).OrderBy(role => role.ToString()));
                Assert.IsType<EsperDuck>(PlayerController.LocalPlayerController.PlayerRole);

                // Its telepathy (after the duck's kill and sabotage, once laid out) entrances a player in reach: all stand
                // on the spawn point.
                Frames.Wait(0.1f);
                Click(MatchScene.RoleButton(2));
                Assert.NotNull(PlayerManager.Instance.TranceTarget);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }

        [Fact]
        public void TheSoldierGivenInTheSandboxsRoundHasItsKillOnAndKillsTheDummyInReachAndTheWindowOpenedInTheLobbyOrInItsCloseWorks()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // Host Game, the Sandbox bubble, Host (host/sandbox.input's places), then Start.
                foreach (var place in new[] { new Rect(1300, 980, 1, 1), new Rect(660, 360, 1, 1), new Rect(760, 420, 1, 1) }) Click(place);
                GameManager game = null;
                Assert.True(RunUntil(() => (game = GameManager.Instance) != null && game.IsInLobby(), 120));
                Press("<Keyboard>/enter");
                // Opened while the room is still in the lobby (its cosmetics tab chosen half a second after the scene's
                // load), the window closes.
                Frames.Wait(0.5f);
                SandboxSettingHandler panel = Object.FindObjectOfType<SandboxSettingHandler>();
                using var errors = new Faults();
                Click(StartSettings.SandboxSettingsButton);
                Click(StartSettings.SandboxCloseButton);
                Assert.True(game.IsInLobby() && !panel.IsPanelOpen());
                Assert.True(RunUntil(game.IsInGame, 300));
                Click(StartSettings.SpawnDummyButton);
                AIControllerDummy dummy = Object.FindObjectOfType<AIControllerDummy>();

                // The settings, the roles tab, the Soldier (the grid's first) and select, each once the panel has laid out.
                foreach (var place in new[] { StartSettings.SandboxSettingsButton, StartSettings.RoleTabButton, new Rect(550, 690, 1, 1), StartSettings.SelectRoleButton })
                {
                    Click(place);
                    Frames.Wait(0.2f);
                }
                var soldier = Assert.IsType<Soldier>(PlayerController.LocalPlayerController.PlayerRole);
                Assert.True(((UICooldownButton)soldier.GetKillButton()).Interactable);
                // The window lies over the kill button and takes its click; once its close has played, the click kills.
                Click(MatchScene.RoleButton(0));
                Assert.False(dummy.IsDead);
                Click(StartSettings.SandboxCloseButton);
                Frames.Wait(1.2f);
                Click(MatchScene.RoleButton(0));
                Assert.True(dummy.IsDead);
                Assert.True(GameManager.Instance.IsInGame()); // the sandbox has no winner: no duck living ends nothing

                // Opened again for the Soldier (its cosmetics tab chosen by the tabs' press at the load), the window
                // throws nothing and its search field moves alone: its close is where it was, and closes it; opened
                // again within the close's fade, it stays open, and its close shuts it.
                Assert.True(panel.GetComponentInChildren<SandboxCosmeticTab>(true).isSelected);
                var window = (GameObject)Tests.Fields.Get(panel, "settingsContainer");
                Click(StartSettings.SandboxSettingsButton);
                Frames.Wait(0.2f);
                Click(StartSettings.SandboxCloseButton);
                Frames.Wait(0.2f);
                Click(StartSettings.SandboxSettingsButton);
                Frames.Wait(1.2f);
                Assert.True(window.activeSelf);
                Click(StartSettings.SandboxCloseButton);
                Frames.Wait(1.2f);
                Assert.False(window.activeSelf);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                Leave(startScene);
            }
        }

        [Fact]
        public void ADealtDucksKillReachesTheSandboxsDummyInReachAndTheWindowsRespawnBringsItBack()
        {
            using var game = new ModeGame(EGameMode.Sandbox);
            game.Exceptions.Clear(); // the cosmetics tab's choice, half a second after the panel wakes at the load (README)
            Click(StartSettings.SpawnDummyButton);
            AIControllerDummy dummy = Object.FindObjectOfType<AIControllerDummy>();
            var duck = game.Deal<Duck>(RoleType.Duck);
            RoleStage.Press((UIButton)duck.GetKillButton());
            Assert.True(dummy.IsDead);
            Assert.Empty(game.Exceptions);

            // The settings' window, on its role page: its respawn brings the dummy back.
            Click(StartSettings.SandboxSettingsButton);
            Click(StartSettings.RoleTabButton);
            Click(StartSettings.RespawnButton);
            Assert.False(dummy.IsDead);
            Assert.True(game.Exceptions.Count == 0, string.Join("\n", game.Exceptions));
        }
    }
}
