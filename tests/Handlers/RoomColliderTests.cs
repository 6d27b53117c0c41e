/*
 * Checks two trigger-driven components. A custom room collider switches its line-of-sight edge
 * collider off while local-room-changed events name one of its disabled rooms, and on again for
 * any other room. A dummy's trigger collider sets the dummy's speedBoosted flag while it overlaps
 * a carnival boost pad and clears it when the pad moves away.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.PlayerHandlers.ProximityHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class RoomColliderTests
    {
        [Fact]
        public void ALineOfSightColliderIsOffWhileTheLocalPlayerIsInOneOfItsRooms()
        {
            var room = Frames.Inactive("vent walls").AddComponent<CustomRoomCollider>();
            var los = room.gameObject.AddComponent<EdgeCollider2D>();
            Fields.Set(room, "losCollider", los);
            // The disabled room is listed as "Vents", yet the event names "vents". The assertion
            // shows that the match ignores case.
            Fields.Set(room, "disabledRooms", new[] { "Vents" });
            room.gameObject.SetActive(true);
            // One frame runs after activation and before the first event is raised.
            EngineLoop.RunFrame();

            EventHandler.RaiseEvent<ILocalRoomChangedEvent>("vents");
            Assert.False(los.enabled);

            EventHandler.RaiseEvent<ILocalRoomChangedEvent>("Kitchen");
            Assert.True(los.enabled);

            Object.DestroyImmediate(room.gameObject);
            // The test only passes if raising the event after the collider is destroyed does not
            // throw.
            EventHandler.RaiseEvent<ILocalRoomChangedEvent>("Vents");
        }

        [Fact]
        public void ADummyIsSpeedBoostedWhileItTouchesABoostPad()
        {
            var dummy = Frames.Inactive("dummy").AddComponent<AIControllerDummy>();
            var trigger = new GameObject("dummy trigger").AddComponent<DummyTriggerCollider>();
            Fields.Set(trigger, "dummy", dummy);
            trigger.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            // The kinematic Rigidbody2D lets Unity report trigger contacts without gravity moving
            // the trigger.
            trigger.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var pad = new GameObject("boost pad").AddComponent<CarnivalSpeedBoostEffect>();
            pad.gameObject.AddComponent<BoxCollider2D>();
            // The pad starts ten units away, is moved onto the trigger at the origin, and then
            // moved away again, with a 0.1 second wait after each move.
            pad.transform.position = new Vector3(10, 0, 0);
            Frames.Wait(0.1f);
            Assert.False(dummy.speedBoosted);

            pad.transform.position = Vector3.zero;
            Frames.Wait(0.1f);
            Assert.True(dummy.speedBoosted);

            pad.transform.position = new Vector3(10, 0, 0);
            Frames.Wait(0.1f);
            Assert.False(dummy.speedBoosted);
        }
    }
}
