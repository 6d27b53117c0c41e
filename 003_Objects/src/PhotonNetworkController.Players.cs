using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

public partial class PhotonNetworkController
{
    /// <summary>The local player's hashed user id (its Photon user id).</summary>
    public string hashedId => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.UserId : null;

    /// <summary>The players' objects in the room, by hashed user id.</summary>
    public Dictionary<string, GameObject> playerObjects =>
        PlayerController.PlayerControllers.Values
            .Where(p => p != null && p.userHashedId != null)
            .GroupBy(p => p.userHashedId)
            .ToDictionary(g => g.Key, g => g.First().gameObject);
}
