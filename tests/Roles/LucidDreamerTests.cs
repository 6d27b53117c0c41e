/*
 * Checks the LucidDreamer's one button. The first press marks the current spot as a dream, and the
 * second press starts a speed boost that, after a second, carries the player back to the marked x.
 * During a sabotage's hunt the press starts nothing, and after the return the cooldown blocks a
 * new dream.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class LucidDreamerTests
    {
        [Fact]
        public void ADealtLucidDreamerMarksWhereItDreamsAndItsButtonCarriesItBackButNotDuringAHunt()
        {
            using var stage = new RoleStage("dreamer-room", 1);
            var dreamer = stage.DealRoles<LucidDreamer>(RoleType.LucidDreamer, RoleType.Duck);
            var button = (UICooldownButton)Get(dreamer, "teleport");

            // A sabotage's hunt: no dream starts.
            dreamer.OnSabotage("lights", Vector3.zero);
            RoleStage.Press(button);
            Assert.False(dreamer.IsInDream());
            dreamer.OnSabotageStop("lights");

            stage.Place(2, 30);
            // Pressed at x 2, which becomes the dream's spot.
            RoleStage.Press(button);
            Assert.True(dreamer.IsInDream());
            stage.Place(12, 30);
            // Pressed again from x 12: the boost starts, and one second later the player is back
            // at x 2, compared to two decimals.
            RoleStage.Press(button);
            Assert.True(dreamer.InSpeedBoost());
            Frames.Wait(1f);
            Assert.Equal(2f, stage.Local.transform.position.x, 2);
            Assert.False(dreamer.IsInDream());
            Assert.False(dreamer.InSpeedBoost());
            // The button cools down after the teleport: no new dream meanwhile.
            RoleStage.Press(button);
            Assert.False(dreamer.IsInDream());
            Assert.Empty(stage.Errors);
        }
    }
}
