/*
 * Checks PhotonCallbacksAPI's static bookkeeping: joined-room listeners added as one-shot or
 * persistent, and the reconnect retries made after disconnects, which are capped and reset by a
 * connect to master.
 */
using System;
using APIs.Photon;
using Photon.Realtime;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class PhotonCallbacksAPITests
    {
        [Fact]
        public void AOneShotListenerHearsOneJoinAndAPersistentOneEveryJoinOnce()
        {
            var api = new GameObject("photon callbacks").AddComponent<PhotonCallbacksAPI>();
            int once = 0, always = 0;
            Action oneShot = () => once++, persistent = () => always++;
            PhotonCallbacksAPI.AddOnJoinedRoomListener(oneShot, false);
            PhotonCallbacksAPI.AddOnJoinedRoomListener(persistent, true);
            // The same persistent listener added twice is still called only once per join.
            PhotonCallbacksAPI.AddOnJoinedRoomListener(persistent, true);
            try
            {
                api.OnJoinedRoom();
                api.OnJoinedRoom();
                Assert.Equal(1, once);
                // The one-shot listener is dropped after its first call.
                Assert.Equal(2, always);
            }
            finally
            {
                // Listeners are static, so the persistent one is removed here to keep it out of
                // later tests.
                PhotonCallbacksAPI.RemoveOnJoinedRoomListener(persistent);
                UnityEngine.Object.DestroyImmediate(api.gameObject);
            }
        }

        [Fact]
        public void DropsAreRetriedThreeTimesAfterEachConnectAndOnlyWhileAllowed()
        {
            var api = new GameObject("photon callbacks").AddComponent<PhotonCallbacksAPI>();
            int retries = 0;
            try
            {
                api.OnConnectedToMaster();
                api.OnDisconnected(DisconnectCause.Exception);
                // Reconnecting is not allowed yet, so a drop retries nothing.
                Assert.Equal(0, retries);

                PhotonCallbacksAPI.SetAllowReconnect(true, () => retries++);
                for (int i = 0; i < 5; i++) api.OnDisconnected(DisconnectCause.Exception);
                // Five drops give only three retries: the count stops at three until the next
                // connect to master.
                Assert.Equal(3, retries);

                api.OnConnectedToMaster();
                PhotonCallbacksAPI.SetAllowReconnect(true);
                // After the connect resets the count, SetAllowReconnect without an action still
                // uses the earlier one, taking retries from 3 to 4.
                api.OnDisconnected(DisconnectCause.Exception);
                Assert.Equal(4, retries);
            }
            finally
            {
                PhotonCallbacksAPI.ResetReconnectCounter();
                UnityEngine.Object.DestroyImmediate(api.gameObject);
            }
        }
    }
}
