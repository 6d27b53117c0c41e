/*
 * Sends Trick or Treat game-mode events straight to a TrickOrTreatEvents whose Owner is a fresh
 * TrickOrTreatManager. Player builds geese at chosen places and registers them on the static
 * player lists, and Clear removes and destroys them. Latching must lock and slow the biter, lock
 * the villager, record the pair in ReprieveList and drag the villager after the biter, and a
 * second latch must undo all of this. Morphing must change the role in place. Turning the local
 * player into a thrall must lock, hide and shield it, and a later send and speed boost must move
 * it and scale its walking speed.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class TrickOrTreatEventsTests
    {
        /// <summary>A goose of that name on the players' lists, its own controller off.</summary>
        internal static PlayerController Player(string name, Vector3 place, bool local = false, bool active = false)
        {
            var go = Frames.Inactive(name);
            go.transform.position = place;
            var player = go.AddComponent<PlayerController>();
            player.PlayerRole = new Goose();
            player.IsLocal = local;
            PlayerController.PlayerControllers[name] = player;
            PlayableEntity.PlayableEntities[name] = player;
            // Only the parts under test run: the player's own controller stays off.
            player.enabled = false;
            go.SetActive(active);
            return player;
        }

        internal static void Clear(params PlayerController[] players)
        {
            foreach (var player in players)
            {
                PlayerController.PlayerControllers.Remove(player.name);
                PlayableEntity.PlayableEntities.Remove(player.name);
                Object.DestroyImmediate(player.gameObject);
            }
        }

        /// <summary>
        /// The same LATCH_ONTO_VILLAGER event both starts and ends a latch, depending on whether
        /// the pair is already latched.
        /// </summary>
        [Fact]
        public void ALatchedVillagerIsLockedAndDraggedAfterItsSlowedBiterUntilASecondLatchLetsItGo()
        {
            var manager = new GameObject("tot").AddComponent<TrickOrTreatManager>();
            var events = new TrickOrTreatEvents { Owner = manager };
            PlayerController biter = Player("biter", Vector3.zero, active: true), villager = Player("villager", new Vector3(4f, 0f, 0f), active: true);
            try
            {
                events.OnGameModeEventReceive(ETrickOrTreatEvent.LATCH_ONTO_VILLAGER, new object[] { biter.UniqueId, villager.UniqueId, 1 });
                Assert.True(biter.Movement.IsLocked);
                // While latched, the biter walks at 0.4 of its normal speed.
                Assert.Equal(0.4f, biter.Movement.WalkMultiplier, 3);
                Assert.True(villager.Movement.IsLocked);
                Assert.Same(biter, manager.ReprieveList[villager]);
                // The biter moves 2 units up and the villager starts 4 units away; after 2 s the
                // villager must be within 1 unit of the biter.
                biter.transform.position = new Vector3(0f, 2f, 0f);
                Frames.Wait(2f);
                Assert.True(Vector3.Distance(villager.transform.position, biter.transform.position) < 1f);

                // The second latch releases both geese, turns off the villager's trail and empties
                // ReprieveList.
                events.OnGameModeEventReceive(ETrickOrTreatEvent.LATCH_ONTO_VILLAGER, new object[] { biter.UniqueId, villager.UniqueId, 1 });
                Assert.False(biter.Movement.IsLocked);
                Assert.False(villager.Movement.IsLocked);
                Assert.False(villager.PlayerSetup.Trail.IsUsingTrail);
                Assert.Empty(manager.ReprieveList);
            }
            finally
            {
                Clear(biter, villager);
                Object.DestroyImmediate(manager.gameObject);
            }
        }

        [Fact]
        public void AMorphedPlayerTakesTheRoleItMorphsIntoAndStaysWhereItStands()
        {
            var manager = new GameObject("tot").AddComponent<TrickOrTreatManager>();
            var events = new TrickOrTreatEvents { Owner = manager };
            PlayerController player = Player("morpher", new Vector3(2f, 3f, 0f), active: true);
            try
            {
                // The event carries the player's id and the target RoleType; the player must end
                // up a Duck entity, still active and still at (2, 3, 0).
                events.OnGameModeEventReceive(ETrickOrTreatEvent.MORPH_INTO_MUMMY, new object[] { player.UniqueId, RoleType.Duck, 1 });
                Assert.IsType<Duck>(player.PlayerRole);
                Assert.Equal(RoleType.Duck, player.Playable.EntityType);
                Assert.True(player.gameObject.activeSelf);
                Assert.Equal(new Vector3(2f, 3f, 0f), player.transform.position);
            }
            finally
            {
                Clear(player);
                Object.DestroyImmediate(manager.gameObject);
            }
        }

        [Fact]
        public void TheLocalThrallIsFrozenHiddenAndShieldedAChosenMonsterMorphsToItsMarkerAndTheBoostEnds()
        {
            var manager = new GameObject("tot").AddComponent<TrickOrTreatManager>();
            var events = new TrickOrTreatEvents { Owner = manager };
            // scary and marker are left inactive; marker's place at (7, 3, 0) is where the monster
            // is sent.
            PlayerController scary = Player("scary", Vector3.zero), me = Player("me", Vector3.one, local: true, active: true),
                marker = Player("marker", new Vector3(7f, 3f, 0f));
            try
            {
                // The thrall must be locked, must cause the predator invisibility debuff, must
                // carry both invincibility debuffs and must have a sprint multiplier of 3.
                events.OnGameModeEventReceive(ETrickOrTreatEvent.MEETING_TURN_THRALL, new object[] { scary.UniqueId, me.UniqueId, 1 });
                Assert.True(me.Movement.IsLocked);
                Assert.True(me.Movement.IsCausingInvisibilityPredatorDebuff);
                Assert.True(me.HealthBehaviour.IsInvincibilityBuriedDebuff);
                Assert.True(me.HealthBehaviour.IsInvincibilityReaperDebuff);
                Assert.Equal(3f, me.Movement.SprintMultiplier);

                events.OnGameModeEventReceive(ETrickOrTreatEvent.SEND_MONSTER, new object[] { me.UniqueId, marker.UniqueId, 1 });
                // The move to the marker is checked after three engine frames.
                EngineLoop.Run(3);
                Assert.Equal(new Vector3(7f, 3f, 0f), me.transform.position);

                events.OnGameModeEventReceive(ETrickOrTreatEvent.DRTURDUCKENS_MONSTER_SPEED_BOOST, new object[] { me.UniqueId, true });
                // 1.25 is the walk multiplier before the boost; with the boost on it becomes 1.25
                // × 1.5 = 1.875, and turning the boost off returns it to 1.25.
                Assert.Equal(1.25f * 1.5f, me.Movement.WalkMultiplier, 3);
                events.OnGameModeEventReceive(ETrickOrTreatEvent.DRTURDUCKENS_MONSTER_SPEED_BOOST, new object[] { me.UniqueId, false });
                Assert.Equal(1.25f, me.Movement.WalkMultiplier, 3);
            }
            finally
            {
                Clear(scary, me, marker);
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
}
