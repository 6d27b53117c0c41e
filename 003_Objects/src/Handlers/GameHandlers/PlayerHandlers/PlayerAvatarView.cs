using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A player's view on the map as the boats use it: whether the player rides a boat, which one
    /// (its view id, -1 for none), boarding it and getting off.
    /// </summary>
    public class PlayerAvatarView : MonoBehaviour
    {
        public PlayerState CurrentState = PlayerState.Playing;

        /// <summary>The view id of the boat the player rides; -1 for none.</summary>
        public int CurrentBoatId = -1;

        /// <summary>Whether the player got on at the north port.</summary>
        public bool BoardedAtNorth { get; private set; }

        /// <summary>The player rides the boat of that view id (got on at the north port or not): they go with it.</summary>
        public void SetBoatDetails(int boatViewId, bool atNorthPort)
        {
            CurrentState = PlayerState.Boat;
            CurrentBoatId = boatViewId;
            BoardedAtNorth = atNorthPort;
            PhotonView boat = PhotonView.Find(boatViewId);
            if (boat != null)
                transform.SetParent(boat.transform, true);
        }

        /// <summary>
        /// The player gets off the boat of that view id: at the exit point (where they are for none,
        /// the zero point), no longer riding.
        /// </summary>
        [PunRPC]
        public void RPC_DisembarkBoat(int boatViewId, Vector3 exitPosition, bool standingAtNorth, bool boatAtNorthPort)
        {
            if (CurrentBoatId != -1 && CurrentBoatId != boatViewId)
                return;
            transform.SetParent(null, true);
            if (exitPosition != Vector3.zero)
                transform.position = exitPosition;
            CurrentState = PlayerState.Playing;
            CurrentBoatId = -1;
        }
    }
}
