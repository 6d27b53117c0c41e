using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

namespace Handlers.GameHandlers
{
    /// <summary>The room's players by id, the TLC teams confirmed in it, and the event of a player leaving it.</summary>
    public partial class RoomHandler
    {
        private static Action<string> playerLeft;
        private static LeaveWatcher leaveWatcher;

        /// <summary>Raised with the user id of each player who leaves the room.</summary>
        public static event Action<string> OnPlayerLeftEvent
        {
            add
            {
                if (leaveWatcher == null)
                {
                    leaveWatcher = new LeaveWatcher();
                    PhotonNetwork.AddCallbackTarget(leaveWatcher);
                }
                playerLeft += value;
            }
            remove => playerLeft -= value;
        }

        /// <summary>The room's players by user id.</summary>
        public Dictionary<string, PlayableEntity> Players => PlayableEntity.PlayableEntities;

        /// <summary>The confirmed TLC teams: each team's players (null while none is confirmed).</summary>
        public Dictionary<int, List<string>> TlcTeams =>
            TlcTeamConfirmedHandler.TlcTeams.Count == 0
                ? null
                : TlcTeamConfirmedHandler.TlcTeams.GroupBy(player => player.Value.Item1)
                    .ToDictionary(team => team.Key, team => team.Select(player => player.Key).ToList());

        /// <summary>The properties of the player of that id (false when there is none).</summary>
        public bool TryGetPlayer(string userId, out EntityProps player)
        {
            PlayableEntity entity = GetPlayerWithID(userId);
            player = entity != null ? new EntityProps(entity) : null;
            return player != null;
        }

        private class LeaveWatcher : IInRoomCallbacks
        {
            public void OnPlayerEnteredRoom(Player newPlayer) { }

            public void OnPlayerLeftRoom(Player otherPlayer) => playerLeft?.Invoke(otherPlayer.UserId);

            public void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }

            public void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }

            public void OnMasterClientSwitched(Player newMasterClient) { }
        }
    }
}
