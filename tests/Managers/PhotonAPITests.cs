/*
 * Drives PhotonAPI over a real Photon connection. One test creates a room, reads back its name and
 * custom properties, and leaves it. The other uses a second LoadBalancingClient to set up a room
 * that JoinRoom must refuse, first for a duplicate account and then for an outdated room. Each
 * test clears PhotonCallbacksManager's static disconnect callback and disconnects in finally.
 */
using APIs.Photon;
using Managers;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Tests.Managers
{
    public class PhotonAPITests
    {
        [Fact]
        public void ARoomIsCreatedInTheLobbyTaggedWithTheGameAndLeavingDisconnects()
        {
            var callbacks = new GameObject("photon callbacks").AddComponent<PhotonCallbacksManager>();
            bool created = false, left = false;
            try
            {
                // Success sets a flag, and the failure, exception and disconnect callbacks each
                // fail the test with their message or cause.
                PhotonAPI.CreateRoom("api-room", "Host", "eu", EMap.Mall, true, 12, true, default, 1, 5, false, false, false, null, null, null,
                    () => created = true, (code, message) => Assert.Fail(message), e => Assert.Fail(e.Message), cause => Assert.Fail(cause.ToString()));

                // The flag is checked straight after the call, so CreateRoom has finished and
                // called back before it returns.
                Assert.True(created);
                Room room = PhotonAPI.GetCurrentRoom();
                Assert.Equal("api-room", room.Name);
                Assert.Equal((int)EMap.Mall, room.CustomProperties[RoomInfoKeys.SELECTED_MAP]);
                Assert.Equal(LobbyGameManager.I.GetGameId(), room.CustomProperties[Constants.RoomPropertyKeys.GameId]);
                // The host name key must be among the properties listed in the lobby, so it is
                // visible before anyone joins.
                Assert.Contains(Constants.RoomPropertyKeys.HostName, room.PropertiesListedInLobby);

                PhotonAPI.LeaveRoom(() => left = true);
                Assert.True(left);
                // Leaving calls back and also leaves the client disconnected.
                Assert.False(PhotonNetwork.IsConnected);
            }
            finally
            {
                PhotonCallbacksManager.OnDisconnectedCallback = null;
                PhotonNetwork.Disconnect();
                Object.DestroyImmediate(callbacks.gameObject);
            }
        }

        [Fact]
        public void JoiningLeavesADuplicateAccountsRoomFirstAndThenAnOutdatedRoom()
        {
            var callbacks = new GameObject("photon callbacks").AddComponent<PhotonCallbacksManager>();
            var other = new LoadBalancingClient();
            // The local account's sign-in email is set here and compared with the room member's
            // SignInEmail property on join.
            Constants.UserData.Email = "goose@pond";
            try
            {
                // The other client signs in as this player's own account.
                PhotonNetwork.ConnectToRegion("eu");
                // A connect and disconnect give this client its UserId, which the other client
                // then takes as its own.
                PhotonNetwork.Disconnect();
                other.UserId = PhotonNetwork.LocalPlayer.UserId;
                other.ConnectToRegionMaster("eu");
                // A room of an older version: none of the keys a room of this game carries.
                other.OpCreateRoom(new EnterRoomParams { RoomName = "old-room", RoomOptions = new RoomOptions() });

                short code = 0;
                bool joined = false;
                // Both attempts share these callbacks: code keeps the last failure code, and
                // joined stays false unless a join succeeds.
                void Join() => PhotonAPI.JoinRoom("old-room", "eu", () => joined = true, (c, m) => code = c, e => Assert.Fail(e.Message), null);

                other.LocalPlayer.SetCustomProperties(new Hashtable { { Constants.PlayerPropertyKeys.SignInEmail, "goose@pond" } });
                Join();
                // The duplicate-account check comes first, so a matching email gives 2035 even
                // though the room is also outdated.
                Assert.Equal(2035, code);

                other.LocalPlayer.SetCustomProperties(new Hashtable { { Constants.PlayerPropertyKeys.SignInEmail, "other@pond" } });
                Join();
                // With a different email only the outdated-room refusal is left, giving 2036, and
                // neither attempt leaves the client in a room.
                Assert.Equal(2036, code);
                Assert.False(joined);
                Assert.False(PhotonNetwork.InRoom);
            }
            finally
            {
                PhotonCallbacksManager.OnDisconnectedCallback = null;
                Constants.UserData.Email = null;
                PhotonNetwork.Disconnect();
                other.Disconnect();
                Object.DestroyImmediate(callbacks.gameObject);
            }
        }
    }
}
