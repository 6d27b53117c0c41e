using System;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// A player's network messages: sends a payload as an RPC on a player's view, and receives the
/// broadcast payloads on the player's object.
/// </summary>
public class PlayerNetworkController : MonoBehaviour
{
    private static PlayerNetworkController local;

    /// <summary>A broadcast payload reached a player's object: the player's controller and the payload.</summary>
    public static event Action<PlayerNetworkController, WebSocketPayload> PayloadReceived;

    /// <summary>The local player's controller, added to their object on first use; without a local player, on an object of its own.</summary>
    public static PlayerNetworkController instance
    {
        get
        {
            if (local == null)
            {
                PlayableEntity entity = PlayableEntity.Instance;
                local = entity == null ? StaticInstanceHandler<PlayerNetworkController>.Instance : For(entity.gameObject);
            }
            return local;
        }
    }

    private static PlayerNetworkController For(GameObject player) =>
        player.TryGetComponent(out PlayerNetworkController controller) ? controller : player.AddComponent<PlayerNetworkController>();

    /// <summary>Sends the payload to the targets as the RPC of that name on the view (whose object receives it).</summary>
    public void SendCustomRPC(PhotonView view, string methodName, WebSocketPayload payload, RpcTarget target, PhotonMessageInfo info)
    {
        For(view.gameObject);
        view.RPC(methodName, target, payload);
    }

    [PunRPC]
    private void BroadcastRPC(WebSocketPayload payload)
    {
        PayloadReceived?.Invoke(this, payload);
    }
}
