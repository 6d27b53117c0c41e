/*
 * Builds a jail handler in code and checks two of its behaviours through its public members.
 * First, an unlocked door closes itself after ten seconds. Second, keys spawned at numbered spots
 * can be picked up by id and are reset by the next round, which also moves prisoners into the cell
 * and empties the prison list. The constructor gives each test a fresh jail, so state set in one
 * test does not reach another.
 */
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class JailHandlerTests
    {
        private readonly JailHandler jail;

        /// <summary>The map's jail with its door, a key prefab, two key spots and a start spot inside.</summary>
        public JailHandlerTests()
        {
            jail = new GameObject("jail").AddComponent<JailHandler>();
            jail.jailDoor = jail.gameObject.AddComponent<Animator>();
            jail.keyPrefab = Frames.Inactive("key prefab").AddComponent<KeyHandler>();
            jail.keyPrefab.gameObject.AddComponent<Animator>();
            jail.keyParent = new GameObject("keys").transform;
            // There are two key spots, at x = 1 and x = 2, so a key's position shows which spot it
            // was given.
            jail.keySpawnLocations = new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0) }.Select(p => new GameObject("spot") { transform = { position = p } }.transform).ToArray();
            jail.jailStartPositions = new[] { new GameObject("cell") { transform = { position = new Vector3(9, 9, 0) } }.transform };
        }

        [Fact]
        public void AnUnlockedDoorLocksItselfAgainAfterTenSeconds()
        {
            jail.UnlockDoor();
            Assert.True(jail.jailDoorOpen);
            Assert.True(jail.jailDoor.GetCurrentAnimatorStateInfo(0).IsName("Open"));

            // Half a second before the ten-second mark the door must still be open, and the
            // further 0.6 s passes the mark, so both sides of the limit are checked.
            Frames.Wait(9.5f);
            Assert.True(jail.jailDoorOpen);
            Frames.Wait(0.6f);
            Assert.False(jail.jailDoorOpen);
            Assert.True(jail.jailDoor.GetCurrentAnimatorStateInfo(0).IsName("Close"));
        }

        [Fact]
        public void KeysSpawnAtTheirSpotsArePickedUpByIdAndComeBackNextRoundWithThePrisonersSentToTheirCells()
        {
            // The spot list { 1, 0 } puts key 1 at the second spot, which is why its expected
            // position is (2, 0, 0).
            jail.SpawnKeys(new[] { 1, 0 });
            KeyHandler first = jail.KeyById(1);
            Assert.Equal(new Vector3(2, 0, 0), first.transform.position);
            Assert.Same(jail.keyParent, first.transform.parent);

            // The player id matches no registered entity, so the pickup is shown to depend on the
            // key id alone, and key 2 stays untouched.
            jail.PickupKey("nobody", 1);
            Assert.True(first.pickedUp);
            Assert.False(jail.KeyById(2).pickedUp);

            var prisoner = new GameObject("prisoner").AddComponent<PlayerController>();
            Fields.Set(prisoner, "id", "prisoner-1");
            // The entity reference names the prisoner only by id, so the prisoner is entered into
            // the static entity table under that id. The finally block removes it again because
            // that table outlives this test.
            PlayableEntity.PlayableEntities["prisoner-1"] = prisoner;
            try
            {
                jail.playersInPrison.Add(new EntityReference("prisoner-1"));
                Assert.True(jail.IsPlayerInJail(jail.playersInPrison[0]));

                jail.StartRound();
                Assert.False(first.pickedUp);
                Assert.Equal(new Vector3(9, 9, 0), prisoner.transform.position);
                Assert.Empty(jail.playersInPrison);
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove("prisoner-1");
            }
        }
    }
}
