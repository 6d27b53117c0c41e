using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Objects.PlayerRoles.Bloodhaven;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Modes
{
    /// <summary>
    /// A Corruption game in the scene host/ builds for it (the room made as the menu's create button makes it): the game's
    /// server's artifact events (sent here as the server would) make the artifacts, a player picks them up, its role hears it.
    /// </summary>
    public class CorruptionArtifactTests
    {
        [Fact]
        public void TheServersEventsMakeTheArtifactsThePickerOfOneFeedsItsRoleAndACorruptedOneCorruptsItsPicker()
        {
            using var game = new ModeGame(EGameMode.Corruption);
            var corruption = (CorruptionManager)game.Mode;
            var shown = new List<bool>();
            corruption.OnVisualCorruptionChange += (corrupted, _) => shown.Add(corrupted);
            PlayerController local = game.Local;
            var initiate = game.Deal<Initiate>(RoleType.BHCInitiate);
            Artifact[] artifacts = Object.FindObjectsOfType<Artifact>().OrderBy(a => a.GetPositionIndex()).ToArray();
            Assert.Equal(4, artifacts.Length);
            Assert.DoesNotContain(artifacts, a => a.IsVisible());

            var server = (CorruptionEvents)Get(corruption, "eventsModule");
            server.SendGameModeEvent(ECorruptionEvent.CREATE_ARTIFACTS, RpcTarget.All, new[] { 0, 2 });
            Assert.Equal(new[] { true, false, true, false }, artifacts.Select(a => a.IsVisible()));

            // The local player picks up the first: it goes, and the initiate's ritual gains its corruption; a second
            // pickup of it (gone) gains nothing.
            server.SendGameModeEvent(ECorruptionEvent.PICK_UP_ARTIFACT, RpcTarget.All, local.UserID, 0, 5);
            server.SendGameModeEvent(ECorruptionEvent.PICK_UP_ARTIFACT, RpcTarget.All, local.UserID, 0, 5);
            Assert.False(artifacts[0].IsVisible());
            Assert.Equal(5f, (float)Get(initiate, "ritualTimer"));
            Assert.False(local.roleController.corruptionHandler.IsCorrupted);

            server.SendGameModeEvent(ECorruptionEvent.RESPAWN_ARTIFACT, RpcTarget.All, 0);
            Assert.True(artifacts[0].IsVisible());

            // A crow corrupted the third: its picker turns corrupted, and its map shows it.
            artifacts[2].LocalActivate(null);
            server.SendGameModeEvent(ECorruptionEvent.PICK_UP_ARTIFACT, RpcTarget.All, local.UserID, 2, 1);
            Assert.Equal(6f, (float)Get(initiate, "ritualTimer"));
            Assert.True(local.roleController.corruptionHandler.IsCorrupted);
            Assert.True(shown[^1]);

            // The dynamic one shows where the server spawns it.
            server.SendGameModeEvent(ECorruptionEvent.SPAWN_DYNAMIC_ARTIFACT, RpcTarget.All, 3, new Vector3(4f, 1f, 0f));
            Assert.True(artifacts[3].IsVisible());
            Assert.Equal(new Vector3(4f, 1f, 0f), artifacts[3].transform.position);
            Assert.True(game.Exceptions.Count == 0, string.Join("\n", game.Exceptions));
        }
    }
}
