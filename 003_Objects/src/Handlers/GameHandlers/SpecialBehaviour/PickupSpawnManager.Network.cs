using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The spawner's network side: its PhotonView, the RPCs other clients send to the master to
    /// turn a position's pickup off or on, the map events it follows, and the lookup of a spawned
    /// pickup.
    /// </summary>
    public partial class PickupSpawnManager
    {
        private PhotonView view;

        private PhotonView photonView => view != null ? view : (view = GetComponent<PhotonView>());

        /// <summary>
        /// A map event: when its data holds the pickups of the game (as a game rejoined sends
        /// them), the spawned pickups are matched to them. Other events are ignored.
        /// </summary>
        private void Handler(object[] eventData)
        {
            if (eventData == null)
                return;
            foreach (object data in eventData)
            {
                if (data is EventPickupInfo[] pickupInfos)
                {
                    ReplicatePickups(pickupInfos);
                    return;
                }
            }
        }

        /// <summary>
        /// The pickup spawned at a position, or null when there is none. With onlyToggled, a
        /// pickup that shows no variant counts as none; with logMissing, a missing pickup is
        /// logged.
        /// </summary>
        public Pickup TryGetToggledPickup(int positionId, bool onlyToggled, bool logMissing)
        {
            Pickup pickup = null;
            if (spawnedPickups != null)
                spawnedPickups.TryGetValue(positionId, out pickup);
            if (pickup == null || (onlyToggled && !pickup.IsToggled))
            {
                if (logMissing)
                    Services.Logger.Debug(string.Format("[PickupSpawnManager] - no {0}pickup at position {1}", onlyToggled ? "toggled " : "", positionId));
                return null;
            }
            return pickup;
        }

        public Pickup TryGetToggledPickup(EPositionID positionId, bool onlyToggled, bool logMissing) =>
            TryGetToggledPickup((int)positionId, onlyToggled, logMissing);

        [PunRPC]
        private void DisablePickupInPositionRPC(int positionIndex)
        {
            if (PhotonNetwork.IsMasterClient)
                DisablePickupInPosition(positionIndex);
        }

        [PunRPC]
        private void EnablePickupInPositionRPC(int positionIndex)
        {
            if (PhotonNetwork.IsMasterClient)
                EnablePickupInPosition(positionIndex);
        }
    }
}
