/*
 * Checks how TimerManager turns stored timer starts into seconds left or elapsed. Make writes a
 * TimersInfo straight into a new TimerManager, so most tests need no network. The other tests
 * cover Initialize as master and non-master, and InitializeLateJoin reading the timers from a
 * room's custom properties. Times are kept in whole milliseconds of PhotonNetwork.Time. The small
 * gap between reading the clock and calling a getter is why every expected value is given as a
 * narrow range.
 */
using System.Collections.Generic;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Tests.Managers
{
    public class SharedTimerTests
    {
        /// <summary>
        /// Every manager gets a GAMEMODE_START_TIME entry plus a key that matches no ETimerName, so
        /// the getters must cope with an unknown key being present.
        /// </summary>
        static TimerManager Make(double gameModeStart, params (ETimerName name, double start, float paused)[] timers)
        {
            var infos = new Dictionary<string, TimerInfo> { { "GAMEMODE_START_TIME", new TimerInfo(gameModeStart, 0f, 0f) }, { "NOT_A_TIMER", new TimerInfo(0, 0f, 0f) } };
            // Timers are keyed by the enum's name; the float given here is the paused time, and
            // the third value is always zero.
            foreach (var (name, start, paused) in timers) infos[name.ToString()] = new TimerInfo(start, paused, 0f);
            var manager = new GameObject("timers").AddComponent<TimerManager>();
            manager.timerInfo = new TimersInfo(infos);
            return manager;
        }

        [Fact]
        public void MeetingCountdownsCountTheirWholeSecondOffsetDownAndMayGoNegativeWhileCooldownsStopAtZero()
        {
            double now = System.Math.Round(PhotonNetwork.Time * 1000); // whole milliseconds, as the server clock counts
            // Voting ended 12 s back and is expected to read 18 s left. Discussion ended 37.999 s
            // back and reads about -33, so it may go negative. The falcon cooldown, set just as
            // far back, is held at exactly 0. The hawk cooldown, 2 s back, reads 38 s.
            var manager = Make(now - 12000 - 30999,
                (ETimerName.MEETING_VOTING_END_TIME, now - 12000, 0f),
                (ETimerName.MEETING_DISCUSSION_END_TIME, now - 37999, 0f),
                (ETimerName.FALCON_COOLDOWN_END_TIME, now - 37999, 0f),
                (ETimerName.HAWK_COOLDOWN_END_TIME, now - 2000, 0f));

            Assert.InRange(manager.GetVotingTimeLeft(), 17.8f, 18.01f);
            Assert.InRange(manager.GetDiscussionTimeLeft(), -33.01f, -32.8f);
            Assert.Equal(0f, manager.GetFalconCountdownLeft());
            Assert.InRange(manager.GetHawkCountdownLeft(), 37.8f, 38.01f);
        }

        [Fact]
        public void OnlyTheMasterStartsEveryTimerAtOnce()
        {
            var manager = new GameObject("timers").AddComponent<TimerManager>();
            // Outside a room this client is not master, so Initialize sets no timers at all.
            manager.Initialize();
            Assert.Null(manager.timerInfo);

            // Offline mode makes the local player master, so this Initialize starts every timer at
            // the current time.
            PhotonNetwork.OfflineMode = true;
            try
            {
                manager.Initialize();
                Assert.InRange(manager.GetTimeElapsed(), 0f, 0.2f);
                Assert.InRange(manager.GetVotingTimeLeft(), -0.2f, 0f);
            }
            finally
            {
                // Offline mode is reset even on failure, so that later tests run online.
                PhotonNetwork.OfflineMode = false;
            }
        }

        [Fact]
        public void ElapsedTimersLeaveOutTheTimeTheyWerePaused()
        {
            double now = System.Math.Round(PhotonNetwork.Time * 1000); // whole milliseconds, as the server clock counts
            // Gameplay started 60 s back with 20 s paused, giving 60 − 20 = 40 s. The last
            // sabotage was 9 s back with no pause, giving 9 s. No lobby timer was added, so
            // reading it throws.
            var manager = Make(now, (ETimerName.GAMEPLAY_ELAPSED_TIME, now - 60000, 20000f), (ETimerName.LAST_SABOTAGE_TIME, now - 9000, 0f));

            Assert.InRange(manager.GetGameplayTimeElapsed(), 39.99f, 40.2f);
            Assert.InRange(manager.GetTimeFromLastSabotage(), 8.99f, 9.2f);
            Assert.Throws<KeyNotFoundException>(() => manager.GetLobbyTimeElapsed());
        }

        [Fact]
        public void ALateJoinerTakesTheRoomsTimersAndSkipsAnEmptyOne()
        {
            var host = new LoadBalancingClient();
            var manager = new GameObject("timers").AddComponent<TimerManager>();
            try
            {
                host.ConnectToRegionMaster("eu");
                double now = System.Math.Round(PhotonNetwork.Time * 1000); // whole milliseconds, as the server clock counts
                // Each room-side timer is a Hashtable with keys 0, 1 and 2, matching the start,
                // paused and last values of a TimerInfo.
                Hashtable Timer(double at) => new Hashtable { { 0, at }, { 1, 0f }, { 2, 0f } };
                var timers = new Hashtable
                {
                    { "GAMEMODE_START_TIME", Timer(now - 40000) },
                    { "MEETING_VOTING_END_TIME", Timer(now - 10000) },
                    { "LOBBY_TIMER", null },
                };
                // The timers are stored under the formatted TimersEvent key in the room's custom
                // properties, where the late joiner reads them.
                host.OpCreateRoom(new EnterRoomParams { RoomName = "timers-room", RoomOptions = new RoomOptions { CustomRoomProperties = new Hashtable { { ENetworkingEvents.TimersEvent.Format(), timers } } } });
                PhotonNetwork.ConnectToRegion("eu");
                PhotonNetwork.JoinRoom("timers-room");
                // The host created the room, so this client joins as a non-master and must take
                // the existing timers rather than start new ones.
                Assert.False(PhotonNetwork.IsMasterClient);

                manager.InitializeLateJoin();
                // Voting ended 10 s back and is expected to read 20 s left.
                Assert.InRange(manager.GetVotingTimeLeft(), 19.8f, 20.01f);
                Assert.Throws<KeyNotFoundException>(() => manager.GetLobbyTimeElapsed());
            }
            finally
            {
                PhotonNetwork.Disconnect();
                host.Disconnect();
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
}
