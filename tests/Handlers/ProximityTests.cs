/*
 * Moves a kinematic body into and out of a trigger zone while running the engine loop, and checks
 * that the owned player's reach list, its proximity count and the zone's own state follow the
 * body. The walker reaches the owned controller through SpawnedPlayerHandler.PlayableEntity.
 * Swapping that reference later shows that another entity entering the zone is not counted for the
 * owned player. The test writes an entry into the static PlayerController registry, and the
 * finally block removes it so later tests never find a destroyed controller there.
 */
using APIs.DragAndDrop;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.PlayerHandlers.ProximityHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class ProximityTests
    {
        [Fact]
        public void APlayerWalkingThroughAZoneHasItsInteractableInReachOnlyWhileInsideAndOtherEntitiesDoNotCountForTheLocalPlayer()
        {
            var interactable = Frames.Inactive("lever").AddComponent<Interactable>();
            var zone = new GameObject("zone").AddComponent<Proximity>();
            // The circle trigger is the zone's area. It goes into the zone's fields by name,
            // together with the interactable the zone offers.
            var area = zone.gameObject.AddComponent<CircleCollider2D>();
            area.isTrigger = true;
            Set(zone, "parentInteractable", interactable);
            Set(zone, "proximityCollider", area);
            var owned = Frames.Inactive("owned").AddComponent<OwnedPlayerController>();
            var walker = new GameObject("walker");
            // The walker starts five units out on x, so the first run registers no overlap and the
            // entry is only seen once it moves to the origin.
            walker.transform.position = new Vector3(5, 0, 0);
            // Unity reports trigger contacts only when one side has a Rigidbody2D. A kinematic
            // body is not moved by gravity, so the walker stays exactly where the test places it.
            walker.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            walker.AddComponent<BoxCollider2D>();
            var spawned = walker.AddComponent<SpawnedPlayerHandler>();
            spawned.PlayableEntity = owned;
            var other = Frames.Inactive("other").AddComponent<PlayerController>();
            try
            {
                // Two frames are run after every move and before asserting, so the trigger enter
                // or exit has been processed when the state is checked.
                EngineLoop.Run(2);
                walker.transform.position = Vector3.zero;
                EngineLoop.Run(2);
                Assert.Equal(new[] { interactable }, owned.interactablesInReach);
                // The count is 1 while the walker is inside this single zone, and it drops back to
                // 0 once the walker is five units away again.
                Assert.Equal(1, owned.LocalizationProximity);
                Assert.True(zone.IsInProximity());

                walker.transform.position = new Vector3(5, 0, 0);
                EngineLoop.Run(2);
                Assert.Empty(owned.interactablesInReach);
                Assert.Equal(0, owned.LocalizationProximity);
                Assert.False(zone.IsInProximity());

                // Another entity walking in does not count for the local owned player.
                owned.IsLocal = true;
                // The owned controller is now local and registered under "owned". The walker now
                // carries `other`, so only the foreign entity enters the zone.
                PlayerController.PlayerControllers["owned"] = owned;
                spawned.PlayableEntity = other;
                walker.transform.position = Vector3.zero;
                EngineLoop.Run(2);
                // The count stays 0 because the entity inside the zone is `other`, not the local
                // owned player.
                Assert.Equal(0, owned.LocalizationProximity);
            }
            finally
            {
                // The registry entry is removed before the objects are destroyed, so the static
                // dictionary never holds the destroyed controller.
                PlayerController.PlayerControllers.Remove("owned");
                foreach (var obj in new Object[] { interactable.gameObject, zone.gameObject, owned.gameObject, walker, other.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
