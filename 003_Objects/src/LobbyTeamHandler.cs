using System.Collections.Generic;
using UnityEngine;

/// <summary>The players in the lobby, and the local player's own entity.</summary>
public class LobbyTeamHandler : MonoBehaviour
{
    private static readonly List<MasterPlayerEntityHandler> lobbyPlayers = new List<MasterPlayerEntityHandler>();
    private static PlayerEntityHandler localPlayer;

    public static List<MasterPlayerEntityHandler> GetAllLobbyPlayers() => lobbyPlayers;

    public static void AddLobbyPlayer(MasterPlayerEntityHandler player)
    {
        if (!lobbyPlayers.Contains(player)) lobbyPlayers.Add(player);
    }

    public static void RemoveLobbyPlayer(MasterPlayerEntityHandler player) => lobbyPlayers.Remove(player);

    /// <summary>The local player's entity, or null outside a lobby.</summary>
    public static PlayerEntityHandler GetLocalPlayerObject() => localPlayer;

    /// <summary>The local player's entity: the lobby changes it and tells the master server.</summary>
    public class PlayerEntityHandler : MasterPlayerEntityHandler
    {
        private void Awake() => localPlayer = this;

        private void OnDestroy()
        {
            if (localPlayer == this) localPlayer = null;
        }

        /// <summary>Marks the local player ready or not.</summary>
        public void ModifyPlayerEntity_SendReady(bool ready) => isReady = ready;
    }
}
