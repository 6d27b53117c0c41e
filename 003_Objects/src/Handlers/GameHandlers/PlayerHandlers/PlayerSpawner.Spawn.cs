using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerSpawner
    {
        /// <summary>
        /// Spawns the local player in the lobby: its object made from the player prefab at the first free lobby place
        /// (its spawn slot is the place one up), its view given to the local player, then spawned as the room's player.
        /// </summary>
        public PlayerController SpawnLocalPlayer()
        {
            Vector2 position = GetPlayerLobbyStartPos();
            PlayerController player = Instantiate(explorePlayerPrefab, position, Quaternion.identity).GetComponent<PlayerController>();
            player.SpawnPos = position + Vector2.up;
            PhotonNetwork.AllocateViewID(player.PhotonView);
            player.Spawn();
            return player;
        }
    }
}
