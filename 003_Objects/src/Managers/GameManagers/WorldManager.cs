using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The world of the tutorial's match: the local player (and its id), the spawn point it chose,
    /// and the players' objects by id.
    /// </summary>
    public class WorldManager : Singleton<WorldManager>
    {
        public class WorldOccupant
        {
            public Transform spawnPointSelected;
        }

        public WorldPlayer LocalPlayer = new WorldPlayer();

        public WorldOccupant Occupant = new WorldOccupant();

        public string LocalPlayerId => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.UserId : null;

        /// <summary>The object of the player with that id (named after it); null when none is.</summary>
        public GameObject GetHandlerGameObject(string id) => string.IsNullOrEmpty(id) ? null : GameObject.Find(id);
    }
}
