/*
 * Tests how player controllers are ordered into seats by actor number, and which voice recorder
 * stays primary. The seat test builds controllers on inactive objects and sets actorNumber by
 * reflection. It registers three of them in the static PlayerControllers dictionary and removes
 * them in finally, because that dictionary outlives the test. The other tests take their players
 * from a RoleStage disposed through using.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Voice.PUN;
using Photon.Voice.Unity;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Entity
{
    public class PlayerControllerTests
    {
        [Fact]
        public void APlayersSeatIsItsPlaceInActorOrderAndOneUnregisteredComesAfterAll()
        {
            var players = new PlayerController[4];
            // The registered actors 9, 3 and 7 sort to 3, 7, 9, giving seats 0, 1 and 2. Actor 5
            // is unregistered and gets 3, the count of registered players, even though its number
            // falls between theirs.
            int[] actors = { 9, 3, 7, 5 };
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    var go = new GameObject("actor " + actors[i]);
                    go.SetActive(false);
                    players[i] = go.AddComponent<PlayerController>();
                    Set(players[i], "actorNumber", actors[i]);
                    // Only the first three go into the dictionary, and the fourth stays out to
                    // stand for an unregistered player.
                    if (i < 3) PlayerController.PlayerControllers["seat" + i] = players[i];
                }
                Assert.Equal(2, players[0].GetNormalizedActorNumber());
                Assert.Equal(0, players[1].GetNormalizedActorNumber());
                Assert.Equal(1, players[2].GetNormalizedActorNumber());
                Assert.Equal(3, players[3].GetNormalizedActorNumber());
                // Keys come back in actor order: seat1 (3), seat2 (7), seat0 (9).
                Assert.Equal(new[] { "seat1", "seat2", "seat0" }, PlayerController.SortedPlayersByNumber().Keys);
            }
            finally
            {
                for (int i = 0; i < 4; i++)
                {
                    PlayerController.PlayerControllers.Remove("seat" + i);
                    if (players[i] != null) Object.DestroyImmediate(players[i].gameObject);
                }
            }
        }

        [Fact]
        public void RemotePlayersKeepTheirOwnersActorNumbers()
        {
            using var stage = new Tests.Roles.RoleStage("actors", 2);
            Assert.Equal(2, stage.Players[2].GetNormalizedActorNumber());
        }

        [Fact]
        public void ARemotePlayerWakingAfterTheLocalOneLeavesTheLocalRecorderPrimary()
        {
            using var stage = new Tests.Roles.RoleStage("recorders", 1);
            var woken = new List<GameObject>();
            // The player is built inactive so the view's owner and the controller's photonView
            // field are set before Awake and OnEnable run on activation.
            Recorder Wake(PlayerController owner)
            {
                var go = new GameObject("player");
                go.SetActive(false);
                woken.Add(go);
                var recorder = go.AddComponent<Recorder>();
                var view = go.AddComponent<PhotonView>();
                view.OwnerActorNr = owner.ActorNumber;
                Set(go.AddComponent<PlayerController>(), "photonView", view);
                go.SetActive(true);
                return recorder;
            }
            try
            {
                Recorder local = Wake(stage.Local);
                Wake(stage.Players[1]);
                // Waking a remote player after the local one must not take the primary recorder
                // from the local recorder.
                Assert.Same(local, PhotonVoiceNetwork.Instance.PrimaryRecorder);
            }
            finally
            {
                foreach (var go in woken) Object.DestroyImmediate(go);
            }
        }
    }
}
