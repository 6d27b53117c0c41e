using System;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The kinds of role message a player sends.
    /// </summary>
    public enum OWRpcType
    {
        Gg
    }

    /// <summary>
    /// Sends a player's role messages to every client; each client hands them to the classic
    /// roles, which act on the ones from their own player.
    /// </summary>
    public class PlayerRpcHandler : MonoBehaviour
    {
        /// <summary>Raised on each client for every message: sender id, kind, data.</summary>
        public static event Action<string, OWRpcType, object[]> Received;

        /// <summary>Sends a message from the player to every client.</summary>
        public void SendRpc(string senderId, OWRpcType type, object[] data)
        {
            var view = GetComponent<PhotonView>();
            if (view != null && PhotonNetwork.InRoom) view.RPC(nameof(ReceiveRpc), RpcTarget.All, senderId, (int)type, data);
            else ReceiveRpc(senderId, (int)type, data);
        }

        /// <summary>Sends a message from this client's player to every client.</summary>
        public void SendGlobalRpc(OWRpcType type, object[] data) =>
            SendRpc(PlayableEntity.Instance != null ? PlayableEntity.Instance.UserID : null, type, data);

        [PunRPC]
        public void ReceiveRpc(string senderId, int type, object[] data)
        {
            foreach (var role in FindObjectsOfType<ClassicRole>()) role.OnRoleRpc(senderId, data);
            Received?.Invoke(senderId, (OWRpcType)type, data);
        }
    }
}
