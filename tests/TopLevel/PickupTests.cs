/*
 * Checks Pickup together with PickupHandler, with Photon in offline mode. A player-layer body
 * inside the pickup's trigger gets a pickup timer. Stepping off removes the timer and nothing is
 * collected. Staying for the full pickup time raises OnPickupTimerCompleted with the player's
 * actor number, and a hidden pickup collects no one. The walker has a kinematic Rigidbody2D and a
 * collider, so 2D trigger contacts register while the test moves it by setting its position. Its
 * PlayerController is disabled, so the controller's own update code does not run, but it is
 * registered in PlayableEntities.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PickupTests
    {
        [Fact]
        public void APlayerStandingOnAVisiblePickupForItsPickupTimeCollectsItAndOneWhoStepsOffEarlyDoesNot()
        {
            // Offline mode with a created room gives a local player and an actor number without
            // connecting to a server.
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("pickup-room");
            var pickupObject = Frames.Inactive("egg");
            var pickup = pickupObject.AddComponent<Pickup>();
            var area = pickupObject.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            var visual = new GameObject("visual");
            visual.transform.SetParent(pickupObject.transform);
            Set(pickup, "pickupCollider", area);
            Set(pickup, "pickupVisualObject", visual);
            pickupObject.SetActive(true);

            var walker = Frames.Inactive("walker");
            walker.layer = GlobalLayers.Player;
            // The walker starts at x 5, clear of the pickup's trigger at the origin.
            walker.transform.position = new Vector3(5f, 0f, 0f);
            walker.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            walker.AddComponent<BoxCollider2D>();
            var view = walker.AddComponent<PhotonView>();
            view.ViewID = 4242;
            // Ownership is the local player, whose actor number the timer and event report.
            view.OwnerActorNr = PhotonNetwork.LocalPlayer.ActorNumber;
            var player = walker.AddComponent<PlayerController>();
            player.enabled = false;
            Set(player, "photonView", view);
            PlayableEntity.PlayableEntities["walker"] = player;
            walker.SetActive(true);
            int? collected = null;
            PickupHandler.Instance.OnPickupTimerCompleted += actor => collected = actor;
            try
            {
                // Two frames let the physics objects settle before the walker enters.
                EngineLoop.Run(2);
                walker.transform.position = Vector3.zero;
                Frames.Wait(0.5f);
                // After 0.5 s inside the trigger the timer is running but has not yet completed.
                Assert.True(PickupHandler.Instance.HasPickupTimer(player.GetActorNumber()));
                walker.transform.position = new Vector3(5f, 0f, 0f);
                Frames.Wait(0.1f);
                Assert.False(PickupHandler.Instance.HasPickupTimer(player.GetActorNumber()));
                // A full second off the pickup shows that the earlier stay fired no event.
                Frames.Wait(1f);
                Assert.Null(collected);

                walker.transform.position = Vector3.zero;
                // Standing on the pickup for 1.2 s without leaving lets the timer complete.
                Frames.Wait(1.2f);
                Assert.Equal(player.GetActorNumber(), collected);

                // A hidden pickup takes no one.
                collected = null;
                walker.transform.position = new Vector3(5f, 0f, 0f);
                // Stepping off first ends the previous contact, so the next entry happens only
                // after Hide.
                Frames.Wait(0.1f);
                pickup.Hide();
                walker.transform.position = Vector3.zero;
                Frames.Wait(1.2f);
                Assert.Null(collected);
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove("walker");
                Object.DestroyImmediate(walker);
                Object.DestroyImmediate(pickupObject);
                // The handler's own object is destroyed too, so its timers and event subscribers
                // do not remain.
                Object.DestroyImmediate(PickupHandler.Instance.gameObject);
                PhotonNetwork.LeaveRoom();
                PhotonNetwork.OfflineMode = false;
            }
        }
    }
}
