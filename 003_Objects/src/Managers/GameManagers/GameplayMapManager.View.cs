using Handlers;
using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers
{
    public abstract partial class GameplayMapManager
    {
        /// <summary>The photon view the map's RPCs travel on (the map's own or its parent's); null when it has none.</summary>
        public PhotonView photonView => PhotonView.Get(this);

        /// <summary>The root of the game instance loaded (the map manager's top object); null while no gameplay map is loaded.</summary>
        protected static GameObject NucleusInstance => Instance != null ? Instance.transform.root.gameObject : null;

        /// <summary>The map's data in the room: which of its features the game plays with.</summary>
        protected static class Data
        {
            public static bool GetMapFeature(EMapFeature feature) =>
                GameModeController.HasInstance && GameModeController.Instance.HasMapFeature(feature);
        }
    }
}
