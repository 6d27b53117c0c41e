using Photon.Pun;
using UnityEngine;

/// <summary>The network calls an object of the map takes (the boat's moving state), through its view.</summary>
[RequireComponent(typeof(PhotonView))]
public class PunCustomCallbacks : MonoBehaviour
{
    /// <summary>The object's view the calls go through.</summary>
    public PhotonView PhotonView => GetComponent<PhotonView>();

    /// <summary>The object's boat starts or stops moving on every client.</summary>
    [PunRPC]
    private void RPC_SetBoatMoving(bool moving)
    {
        if (TryGetComponent(out BoatTravel boat))
            boat.SetBoatIsMoving(moving);
    }
}
