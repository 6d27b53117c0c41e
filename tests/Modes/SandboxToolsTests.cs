using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.Sandbox;
using Host;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    /// <summary>
    /// The sandbox's tools in the scene host/ builds for a sandbox game (the room made as the menu's create button
    /// makes it), used by clicks: the HUD's dummy button, and the settings panel's role select.
    /// </summary>
    public class SandboxToolsTests
    {
        /// <summary>The role grid's cell of the role at the index (two rows of five, as StartSettings lays them).</summary>
        static Rect RoleCell(int index) => new Rect(
            StartSettings.RoleGrid.x - StartSettings.RoleGrid.width / 2 + (index % 5) * (StartSettings.RoleCell.x + StartSettings.RoleSpacing.x) + StartSettings.RoleCell.x / 2,
            StartSettings.RoleGrid.y + StartSettings.RoleGrid.height / 2 - (index / 5) * (StartSettings.RoleCell.y + StartSettings.RoleSpacing.y) - StartSettings.RoleCell.y / 2,
            10, 10);

        [Fact]
        public void AClickSpawnsADummyOnceACooldownAndAClickedRoleWithAClassIsGivenWhileOneWithNoneIsShownLocked()
        {
            using var game = new ModeGame(EGameMode.Sandbox);
            var sandbox = (SandboxManager)game.Mode;

            // The dummy button, clicked twice within its cooldown: one dummy goose comes in.
            HostRun.Click(StartSettings.SpawnDummyButton);
            HostRun.Click(StartSettings.SpawnDummyButton);
            Assert.Equal(1, AIEntityManager.Instance.GetAIEntitiesCount(EAIEntityType.DUMMY));

            // A click on the report button's place opens no settings; the settings button (on the roles, or once on the
            // first-time tutorial), then the roles tab, open the role grid.
            GameObject window = (GameObject)Tests.Fields.Get(sandbox.GetSandboxSettingHandler(), "settingsContainer");
            HostRun.Click(MatchScene.BodyReportButton);
            Assert.False(window.activeSelf);
            HostRun.Click(StartSettings.SandboxSettingsButton);
            HostRun.Click(StartSettings.RoleTabButton);
            SandboxRoleSelectButton[] buttons = sandbox.GetSandboxSettingHandler().GetComponentsInChildren<SandboxRoleSelectButton>();
            Assert.Equal(10, buttons.Length);
            Assert.Equal(RoleType.Doctor, buttons[1].roleType);
            Assert.Equal(LockStatus.Locked, buttons[1].LockStatus);
            Assert.Equal(LockStatus.Unlocked, buttons[0].LockStatus);

            // The Doctor (no class here) is not given; the Soldier is.
            HostRun.Click(RoleCell(1));
            HostRun.Click(StartSettings.SelectRoleButton);
            Assert.IsType<Goose>(game.Local.PlayerRole);
            HostRun.Click(RoleCell(0));
            HostRun.Click(StartSettings.SelectRoleButton);
            Assert.IsType<Soldier>(game.Local.PlayerRole);
        }
    }
}
