using Handlers.Eagleton;
using Photon.Pun;
using UnityEngine;

namespace Networking
{
    /// <summary>
    /// The cleanser's networked object: its view carries the cleanse events to every client, where
    /// they reach the map's cleanser and pressurized doors.
    /// </summary>
    [RequireComponent(typeof(PhotonView))]
    public class CleansePlayerIOReference : MonoBehaviour
    {
        /// <summary>The view of the cleanser in the scene.</summary>
        public static PhotonView cleanserView;

        private void Awake() => cleanserView = GetComponent<PhotonView>();

        private void OnDestroy()
        {
            if (cleanserView != null && cleanserView.gameObject == gameObject)
                cleanserView = null;
        }

        [PunRPC]
        public void RPC_CleansePlayerEvent(NetCleanseEvents cleanseEvent, object[] args)
        {
            switch (cleanseEvent)
            {
                case NetCleanseEvents.BRAIN_COMPUTER_CLEANING:
                    // While a test runs, the computer can't be used.
                    FindObjectOfType<EagletonCleanserHandler>()?.SetComputerInteractable(!(bool)args[0]);
                    break;
                case NetCleanseEvents.BRAIN_COMPUTER_ACTIVE:
                    FindObjectOfType<EagletonCleanserHandler>()?.SetComputerInteractable((bool)args[0]);
                    break;
                case NetCleanseEvents.LEVERS_DESTROY:
                    FindObjectOfType<EagletonPressurizedDoors>()?.DestroyLever((EEagletonEvent)args[0], (bool)args[1]);
                    break;
            }
        }
    }
}
