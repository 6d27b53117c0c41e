using Photon.Pun;
using UnityEngine;

/// <summary>Calls a method on the other players' clients (as an RPC of this object's view).</summary>
[RequireComponent(typeof(PhotonView))]
public class BroadcastController : MonoBehaviour
{
    public static BroadcastController instance;

    private PhotonView view;

    private void Awake()
    {
        instance = this;
        view = GetComponent<PhotonView>();
    }

    /// <summary>Runs the method of that name on every other player's copy of this object.</summary>
    public void SendMethodToPlayers(string methodName)
    {
        if (view != null && PhotonNetwork.InRoom)
            view.RPC(methodName, RpcTarget.Others);
    }
}
