/*
 * Deals goose-side killers and the Pigeon on a RoleStage and presses their buttons with players at
 * set distances from the local player at index 0. The tests check which target dies or is
 * infected, which is spared, and how each button's lock and cooldown gate the next press.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class GooseKillerTests
    {
        [Fact]
        public void ADealtVigilantesKillButtonKillsThePlayerInReachItMayKillButNoDuckNorAnyoneOutOfReach()
        {
            using var stage = new RoleStage("vigilante-room", 2);
            var vigilante = stage.DealRoles<Vigilante>(RoleType.Vigilante, RoleType.Duck, RoleType.Goose);
            stage.StartRound();
            var kill = (UICooldownButton)vigilante.GetKillButton();
            // Locked at the round's start; the kills' unlock (as the local player's kill count raises it) reactivates it
            // after its cooldown.
            Assert.True(kill.IsLocked);
            // Recording KILLS_TO_UNLOCK kills unlocks the button, and waiting out CooldownTime
            // makes it interactable.
            PlayerEvents.KillRecorded(PlayerEvents.KILLS_TO_UNLOCK);
            Frames.Wait(kill.CooldownTime);
            Assert.True(kill.Interactable);

            // The goose out of reach, the duck in reach (its rules spare ducks).
            stage.Place(0, 1, 20);
            RoleStage.Press(kill);
            Assert.False(stage.Players[1].IsDead);
            Assert.False(stage.Players[2].IsDead);

            // The duck at 1 and the goose at 1.2 are both in reach: the goose dies and the nearer
            // duck survives.
            stage.Place(0, 1, 1.2f);
            RoleStage.Press(kill);
            Assert.False(stage.Players[1].IsDead);
            Assert.True(stage.Players[2].IsDead);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtSheriffsShotKillsTheDuckInReachAsAKillAndStartsItsKillCooldownOnItsButton()
        {
            using var stage = new RoleStage("sheriff-room", 1);
            var sheriff = stage.DealRoles<Sheriff>(RoleType.Sheriff, RoleType.Duck);
            var deaths = new List<PlayableEntity>();
            stage.Game.OnPlayerDeath += (known, killer, killed) => deaths.Add(killed);
            stage.Place(0, 1);
            var kill = (UICooldownButton)sheriff.GetKillButton();
            // The wait lets the starting cooldown run out, so CooldownReady is true before the
            // shot.
            Frames.Wait(kill.CooldownTime);
            Assert.True(stage.Local.CooldownReady());
            RoleStage.Press(kill);
            Assert.True(stage.Players[1].IsDead);
            Assert.Same(sheriff, stage.Players[1].Player.DeadBy);
            Assert.Equal(new PlayableEntity[] { stage.Players[1] }, deaths);
            // The shot starts the local player's kill cooldown as well as the button's.
            Assert.False(stage.Local.CooldownReady());
            Assert.Equal(UICooldownButton.CooldownState.CoolingDown, kill.State);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void ADealtPigeonInfectsThePlayerInReachOnceItsButtonIsReadyAndWinsOnceAllAreInfected()
        {
            using var stage = new RoleStage("pigeon-room", 2);
            var pigeon = stage.DealRoles<Pigeon>(RoleType.Pigeon, RoleType.Duck, RoleType.Goose);
            stage.Game.StartGame();
            EngineLoop.RunFrame();
            var infect = (UICooldownButton)Get(pigeon, "button");

            // With both players out of reach, the press does nothing and the button stays ready.
            stage.Place(0, 10, 20);
            RoleStage.Press(infect);
            Assert.True(infect.IsReady);
            Assert.False(pigeon.DidWin(RoleType.None));

            // Infecting the duck at 1 starts the cooldown, so the goose brought into reach during
            // it stays uninfected and there is no win.
            stage.Place(0, 1, 20);
            RoleStage.Press(infect);
            Assert.False(infect.IsReady);
            stage.Place(0, 20, 1);
            RoleStage.Press(infect);
            Assert.False(pigeon.DidWin(RoleType.None));

            // After InfectCooldown the goose is infected, and with every other player infected the
            // Pigeon wins.
            Frames.Wait(Pigeon.InfectCooldown);
            RoleStage.Press(infect);
            Assert.True(pigeon.DidWin(RoleType.None));
            Assert.Empty(stage.Errors);
        }
    }
}
