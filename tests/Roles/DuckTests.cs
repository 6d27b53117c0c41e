/*
 * Deals classic roles on a RoleStage and checks what each role's buttons do to the other players:
 * kills, a silence, a sabotage countdown, a host change, a one-time capacity and a VIP target.
 * Players are indexed in the order dealt, with the local player at 0, and placed by distance from
 * it. A press on a button that is cooling down, locked or used does nothing. Every test ends by
 * checking that the stage recorded no errors.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class DuckTests
    {
        [Fact]
        public void ADealtDuckKillsTheGooseInReachWithItsKillButtonWhichThenCoolsDown()
        {
            using var stage = new RoleStage("duck-room", 2);
            var duck = stage.DealRoles<Duck>(RoleType.Duck, RoleType.Goose, RoleType.Goose);
            var deaths = new List<PlayableEntity>();
            // Deaths come from OnPlayerDeath, so the test can check that exactly one event fired,
            // for the victim.
            stage.Game.OnPlayerDeath += (known, killer, killed) => deaths.Add(killed);
            stage.Game.StartGame();
            // One goose at 1, in reach; the other at 10, out of it.
            stage.Place(0, 1, 10);

            var kill = (UICooldownButton)duck.GetKillButton();
            Assert.True(kill.IsReady);
            RoleStage.Press(kill);

            var victim = stage.Players[1];
            Assert.True(victim.IsDead);
            // The victim's KillerId and DeadBy both point back to the local duck.
            Assert.Equal(stage.Local.UserID, victim.data.KillerId);
            Assert.Same(duck, victim.Player.DeadBy);
            Assert.Equal(new PlayableEntity[] { victim }, deaths);
            Assert.False(stage.Players[2].IsDead);
            Assert.Equal(UICooldownButton.CooldownState.CoolingDown, kill.State);
            Frames.Wait(1f);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADuckKillsNoFellowDuckNorAnyoneOutOfReachNorAgainBeforeItsCooldownRunsOut()
        {
            using var stage = new RoleStage("duck-rules", 3);
            var duck = stage.DealRoles<Duck>(RoleType.Duck, RoleType.Duck, RoleType.Goose, RoleType.Detective);
            stage.Game.StartGame();
            var kill = (UICooldownButton)duck.GetKillButton();

            // The fellow duck is nearest, the goose out of reach.
            stage.Place(0, 0.5f, 3, 30);
            RoleStage.Press(kill);
            Assert.False(stage.Players[1].IsDead);
            Assert.False(stage.Players[2].IsDead);
            Assert.True(kill.IsReady);

            // The goose at 1 dies; the detective at 1.5 survives the immediate second press
            // because the button is cooling down.
            stage.Place(0, 0.5f, 1, 1.5f);
            RoleStage.Press(kill);
            Assert.True(stage.Players[2].IsDead);
            RoleStage.Press(kill);
            Assert.False(stage.Players[3].IsDead);

            // After CooldownTime the button is ready again, and the detective, now the only living
            // player in reach, dies.
            Frames.Wait(kill.CooldownTime);
            Assert.True(kill.IsReady);
            RoleStage.Press(kill);
            Assert.True(stage.Players[3].IsDead);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtWitchDoctorsRoundStartsAsADucksDoesItsSabotageCoolingDownUntilItsCountdownEnds()
        {
            using var stage = new RoleStage("witch-room", 1);
            var witch = stage.DealRoles<WitchDoctor>(RoleType.WitchDoctor, RoleType.Goose);
            stage.StartRound();
            var sabotage = (UIButton)Get(witch, "sabotageButton");
            Assert.False(sabotage.Interactable);
            // Its countdown over, it is clickable again.
            Frames.Wait(2f);
            Assert.True(sabotage.Interactable);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtParasiteTakesAnotherPlayerAsHostAndMovesIntoALivingOneWhenItsHostDies()
        {
            using var stage = new RoleStage("parasite-room", 2);
            var parasite = stage.DealRoles<Parasite>(RoleType.Parasite, RoleType.Goose, RoleType.Goose);
            stage.Game.StartGame();
            EngineLoop.RunFrame();
            // The host is found by matching the private implantedPlayerId to user ids; Single
            // throws if no player or more than one matches.
            var host = stage.Players.Single(player => player.UserID == (string)Get(parasite, "implantedPlayerId"));
            Assert.NotSame(stage.Local, host);

            // The local player kills the host through CmdCheckMurder, and the next round start
            // plus a frame moves the implant to the remaining goose.
            stage.Local.Player.CmdCheckMurder(host.Player);
            stage.Game.OnRoundStartEvent(true);
            EngineLoop.RunFrame();
            var other = host == stage.Players[1] ? stage.Players[2] : stage.Players[1];
            Assert.Equal(other.UserID, (string)Get(parasite, "implantedPlayerId"));
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtSilencersKillButtonSilencesFromTheRoundStartKillingNoOneAndCoolsDownFifteenToTwentyFourSeconds()
        {
            using var stage = new RoleStage("silencer-room", 1);
            var silencer = stage.DealRoles<Silencer>(RoleType.Silencer, RoleType.Goose);
            stage.StartRound();
            stage.Place(0, 1);
            var button = silencer.KillButton;
            Assert.Equal("Silence", button.Text.text);
            // The bounds 14 to 25 surround the 15 to 24 s in the test's name with one second of
            // slack on each side.
            Assert.InRange((float)button.Cooldown, 14f, 25f);
            Assert.False(button.Interactable);

            // 25 s outlasts the longest allowed cooldown.
            Frames.Wait(25f);
            Assert.True(button.Interactable);
            RoleStage.Press(button);
            // The press kills no one and starts a new cooldown in the same range.
            Assert.False(stage.Players[1].IsDead);
            Assert.InRange((float)button.Cooldown, 14f, 25f);
            Frames.Wait(25f);
            Assert.True(button.Interactable);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtPreacherPreachesThePlayerInReachOnceAndNoOneOutOfReach()
        {
            using var stage = new RoleStage("preacher-room", 2);
            var preacher = stage.DealRoles<Preacher>(RoleType.Preacher, RoleType.Goose, RoleType.Goose);
            stage.Game.StartGame();
            stage.Game.OnRoundStartEvent(true);
            var button = (UIButton)Get(preacher, "capacityButton");
            // One flag per player, true where a PreacherImpactHandler has been added.
            bool[] Preached() => stage.Players.Select(player => player.GetComponent<PreacherImpactHandler>() != null).ToArray();

            stage.Place(0, 10, 20);
            EngineLoop.RunFrame();
            RoleStage.Press(button);
            // Both geese are out of reach, so no one is preached.
            Assert.Equal(new[] { false, false, false }, Preached());

            stage.Place(0, 1, 20);
            EngineLoop.RunFrame();
            RoleStage.Press(button);
            Assert.Equal(new[] { false, true, false }, Preached());
            // The capacity is used once: its button goes back to the pool.
            Assert.False(button.gameObject.activeSelf);
            // The other goose, now in reach, gets nothing because the used button has left.
            stage.Place(0, 20, 1);
            EngineLoop.RunFrame();
            RoleStage.Press(button);
            Assert.Equal(new[] { false, true, false }, Preached());
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtHitmanIsGivenAnotherPlayerAsVipAndScoresAKillOnlyWhenTheVipDies()
        {
            using var stage = new RoleStage("hitman-room", 2);
            var hitman = stage.DealRoles<Hitman>(RoleType.Hitman, RoleType.Goose, RoleType.Goose);
            stage.Game.StartGame();
            // VIP is held as an EntityReference and resolved to the player with Get.
            var vip = ((EntityReference)Get(hitman, "VIP")).Get();
            Assert.NotNull(vip);
            Assert.NotSame(stage.Local, vip);

            var other = vip == stage.Players[1] ? stage.Players[2] : stage.Players[1];
            // Killing the non-VIP leaves killCount at 0; killing the VIP raises it to 1 and clears
            // the VIP field.
            stage.Local.Player.CmdCheckMurder(other.Player);
            Assert.Equal(0, (int)Get(hitman, "killCount"));
            stage.Local.Player.CmdCheckMurder(vip.Player);
            Assert.Equal(1, (int)Get(hitman, "killCount"));
            Assert.Null(Get(hitman, "VIP"));
            Assert.Empty(stage.Errors);
        }
    }
}
