using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Connects to the Photon cloud and remembers the region the player last played in.
    /// </summary>
    public class PhotonMasterManager : MonoBehaviour
    {
        private const string LatestRegionKey = "LatestPhotonRegion";

        public void EnablePhoton()
        {
            if (!PhotonNetwork.IsConnected)
                PhotonNetwork.ConnectUsingSettings();
        }

        /// <summary>
        /// Uses the stored region when there is one; otherwise stores the best region found.
        /// </summary>
        public void LoadOrSetLatestRegion()
        {
            string latest = PlayerPrefs.GetString(LatestRegionKey, "");
            if (!string.IsNullOrEmpty(latest))
            {
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = latest;
            }
            else if (!string.IsNullOrEmpty(MainManager.I.bestRegion))
            {
                PlayerPrefs.SetString(LatestRegionKey, MainManager.I.bestRegion);
            }
        }
    }
}
