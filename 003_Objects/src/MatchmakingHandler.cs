using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Pun;

/// <summary>The lobby the player is matched into: its players by user id, as the room lists them.</summary>
public static class MatchmakingHandler
{
    /// <summary>The room property of a player's feather colour (0 white, 1 black).</summary>
    public const string FeatherColorKey = "featherColor";

    /// <summary>A player of the lobby: their name, feather colour and, once they are in the map, their info.</summary>
    public class LobbyPlayer
    {
        public string userId;
        public string userName;
        public int featherColor;

        /// <summary>The player's info (identity and cosmetics), from their entity; a bare one with their id and name before it is in the map.</summary>
        public void GetData(out PlayableEntityInfo info)
        {
            info = PlayableEntity.EntityID.TryGetPlayableEntity(userId, out PlayableEntity entity)
                ? entity.playerInfo
                : new PlayableEntityInfo { playerId = userId, playerName = userName };
        }
    }

    /// <summary>A lobby: its players by user id.</summary>
    public class Lobby
    {
        public readonly Dictionary<string, LobbyPlayer> Players = new Dictionary<string, LobbyPlayer>();
    }

    /// <summary>The current lobby: the room's players now (none outside a room).</summary>
    public static Lobby _CurrentLobby
    {
        get
        {
            var lobby = new Lobby();
            if (PhotonNetwork.CurrentRoom == null)
                return lobby;
            foreach (Photon.Realtime.Player player in PhotonNetwork.CurrentRoom.Players.Values)
            {
                if (string.IsNullOrEmpty(player.UserId))
                    continue;
                lobby.Players[player.UserId] = new LobbyPlayer
                {
                    userId = player.UserId,
                    userName = player.NickName,
                    featherColor = player.CustomProperties != null && player.CustomProperties[FeatherColorKey] is int feather ? feather : 0
                };
            }
            return lobby;
        }
    }
}
