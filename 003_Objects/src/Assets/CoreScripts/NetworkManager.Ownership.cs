using Photon.Pun;
using UnityEngine;

namespace Assets.CoreScripts
{
    public partial class NetworkManager
    {
        private readonly Managers.InteractionHandler interactionHandler = new Managers.InteractionHandler();

        /// <summary>The log of the match's procedures.</summary>
        public Managers.InteractionHandler GetNetworkInteractionInstance() => interactionHandler;

        /// <summary>Whether this client hosts the room (always, outside one).</summary>
        public static bool IsMaster => !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient;

        /// <summary>This client takes ownership of the object's network view (none when it has no view).</summary>
        public void RequestObjectOwner(GameObject networkObject)
        {
            var view = networkObject != null ? PhotonView.Get(networkObject) : null;
            if (view != null) view.RequestOwnership();
        }
    }
}
