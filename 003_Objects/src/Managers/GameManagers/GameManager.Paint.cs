using System;
using Photon.Pun;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Raised just before the game's state changes.</summary>
        public static event Action PreGameStateChanged;

        /// <summary>The scene's event system.</summary>
        public UnityEngine.EventSystems.EventSystem EventSystem => UnityEngine.EventSystems.EventSystem.current;

        /// <summary>Whether the game is played alone (offline, outside a room, or alone in it).</summary>
        public bool IsSoloGame => PhotonNetwork.OfflineMode || !PhotonNetwork.InRoom || PhotonNetwork.CurrentRoom.PlayerCount <= 1;

        /// <summary>The local player's id in the room (0 outside a room).</summary>
        public int PlayerID => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.ActorNumber : 0;
    }
}
