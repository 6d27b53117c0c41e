/*
 * Tests the Tastes Like Chicken mode's event module against real player controllers. The first
 * test sends events through an offline Photon room and checks that a down and a revive reach the
 * targeted player only. The second calls the receive handler directly. It checks that entering and
 * leaving the safe zone switches the local player's slow-down and invincibility debuff on and off.
 * It also checks that a revive does nothing while the manager is in annexation.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TastesLikeChickenEventsTests
    {
        /// <summary>
        /// Players come from the Trick or Treat tests' helper, so they are registered and cleared
        /// the same way in both files.
        /// </summary>
        static PlayerController Goose(string name, bool local = false) => TrickOrTreatEventsTests.Player(name, Vector3.zero, local);

        [Fact]
        public void ADownedPlayerSentThroughTheRoomIsDownedOnArrivalAndARevivePutsItBackOnItsFeet()
        {
            // In Photon's offline mode a room can be created without a server, and an event sent
            // to RpcTarget.All comes straight back to this client.
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("tlc-room");
            var manager = new GameObject("tlc").AddComponent<TastesLikeChickenManager>();
            var events = new TastesLikeChickenEvents { Owner = manager };
            PlayerController me = Goose("me", local: true), victim = Goose("victim");
            try
            {
                // The event is aimed at the victim's UniqueId; the next two assertions show that
                // only that player changes state.
                events.SendGameModeEvent(ETastesLikeChickenEvent.DOWN_PLAYER, RpcTarget.All, victim.UniqueId, 1);
                Assert.Equal(EHealthState.Downed, victim.HealthBehaviour.Health);
                Assert.Equal(EHealthState.Healthy, me.HealthBehaviour.Health);

                events.SendGameModeEvent(ETastesLikeChickenEvent.REVIVE_PLAYER, RpcTarget.All, victim.UniqueId, 1);
                Assert.Equal(EHealthState.Healthy, victim.HealthBehaviour.Health);
            }
            finally
            {
                events.StopListening(); // the room's client outlives the test: a later mode's events would reach this module
                TrickOrTreatEventsTests.Clear(me, victim);
                Object.DestroyImmediate(manager.gameObject);
                // The room is left and offline mode switched off so the next test starts with no
                // room.
                PhotonNetwork.LeaveRoom();
                PhotonNetwork.OfflineMode = false;
            }
        }

        [Fact]
        public void TheSafeZoneSlowsTheLocalPlayerAndShieldsItUntilItLeavesAndAnAnnexationRevivesNoOne()
        {
            var manager = new GameObject("tlc").AddComponent<TastesLikeChickenManager>();
            // A safe-zone speed of 0.5 is what the walk multiplier is expected to drop to on
            // entry.
            var setup = ScriptableObject.CreateInstance<GameModeSetup_TLC>();
            setup.SafeZoneBuffSpeed = 0.5f;
            Set(manager, "setup", setup);
            manager.gameObject.AddComponent<InGameUI>();
            var events = new TastesLikeChickenEvents { Owner = manager };
            PlayerController me = Goose("me", local: true);
            try
            {
                // Safe-zone events carry no arguments and act on the local player, which is why
                // only "me" is made local.
                events.OnGameModeEventReceive(ETastesLikeChickenEvent.ENTER_SAFE_ZONE, new object[0]);
                Assert.True(me.Movement.IsCausingSpeedDebuff);
                Assert.Equal(0.5f, me.Movement.WalkMultiplier);
                Assert.True(me.HealthBehaviour.IsReceivingInvincibilityReaperDebuff);

                events.OnGameModeEventReceive(ETastesLikeChickenEvent.EXIT_SAFE_ZONE, new object[0]);
                Assert.False(me.Movement.IsCausingSpeedDebuff);
                // Leaving the zone must restore the multiplier to exactly 1, not leave any
                // slow-down behind.
                Assert.Equal(1f, me.Movement.WalkMultiplier);
                Assert.False(me.HealthBehaviour.IsReceivingInvincibilityReaperDebuff);

                // The player is downed by hand and annexation is switched on, so a revive that is
                // ignored leaves the state Downed.
                me.HealthBehaviour.Health = EHealthState.Downed;
                manager.IsAnnexation = true;
                events.OnGameModeEventReceive(ETastesLikeChickenEvent.REVIVE_PLAYER, new object[] { me.UniqueId, 1 });
                Assert.Equal(EHealthState.Downed, me.HealthBehaviour.Health);
            }
            finally
            {
                TrickOrTreatEventsTests.Clear(me);
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
}
