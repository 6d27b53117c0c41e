/*
 * Deals Bloodhaven roles on a RoleStage, places players at set distances, presses role buttons,
 * and reads results from private fields: the local player's CorruptionDetections stat and the
 * DemonHunter's killLockText. Both tests stop and restart the round and run a frame to check that
 * the role rebuilds its state for the new round.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Bloodhaven;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class BloodhavenRoleTests
    {
        /// <summary>
        /// Reads the stats dictionary from the stats manager, giving 0 when the detection key was
        /// never stored.
        /// </summary>
        static int Detections(PlayableEntity player) =>
            ((Dictionary<StatsManager.StoreValues, int>)Get(player.statsManager, "stats")).GetValueOrDefault(StatsManager.StoreValues.CorruptionDetections);

        [Fact]
        public void ADealtInquisitorQueriesThePlayerInReachOnceARoundNoSaintAndAgainNextRound()
        {
            using var stage = new RoleStage("bloodhaven-rules", 2);
            var inquisitor = stage.DealRoles<Inquisitor>(RoleType.BHCInquisitor, RoleType.BHCSaint, RoleType.Goose);
            stage.StartRound();
            var button = (UICooldownButton)Get(inquisitor, "button");

            // The Saint is at 1, in reach, and the goose at 20: querying the Saint records nothing
            // and leaves the button usable.
            stage.Place(0, 1, 20);
            RoleStage.Press(button);
            Frames.Wait(CharacterInteractableObject.QueryDuration);
            Assert.Equal(0, Detections(stage.Local));
            Assert.True(button.Interactable);

            // The goose in reach is queried once: the Inquisitor's listener on the button it copied from the HUD's template.
            stage.Place(0, 20, 1);
            RoleStage.Press(button);
            // The second press during the query adds nothing: one detection, and the button stays
            // disabled for the rest of the round.
            RoleStage.Press(button);
            Frames.Wait(CharacterInteractableObject.QueryDuration);
            Assert.Equal(1, Detections(stage.Local));
            Assert.False(button.Interactable);

            // Stopping and restarting the round, then one frame, makes the button interactable
            // again for a second detection.
            stage.Game.OnRoundStopEvent();
            stage.Game.OnRoundStartEvent(false);
            EngineLoop.RunFrame();
            Assert.True(button.Interactable);
            RoleStage.Press(button);
            Frames.Wait(CharacterInteractableObject.QueryDuration);
            Assert.Equal(2, Detections(stage.Local));
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtDemonHuntersKillLockTextIsBuiltAgainForItsNextRound()
        {
            using var stage = new RoleStage("bloodhaven-rules", 1);
            var hunter = stage.DealRoles<DemonHunter>(RoleType.BHCDemonHunter, RoleType.Goose);
            stage.StartRound();
            Assert.NotNull(Get(hunter, "killLockText"));

            stage.Game.OnRoundStopEvent();
            Assert.Null(Get(hunter, "killLockText"));
            stage.Game.OnRoundStartEvent(false);
            EngineLoop.RunFrame();
            Assert.NotNull(Get(hunter, "killLockText"));
            Assert.Empty(stage.Errors);
        }
    }
}
