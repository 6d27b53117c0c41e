using Photon.Pun;
using UnityEngine;
using UnityEngine.Events;

namespace Handlers.Mall
{
    /// <summary>The local player's presence in the mall's scenes: the key its locations are sent under.</summary>
    public class PlayerSceneManager : MonoBehaviour
    {
        public static PlayerSceneManager instance;

        private void Awake() => instance = this;

        /// <summary>The local player's key: its user id, or its actor number while it has none.</summary>
        public string PlayerKey =>
            PhotonNetwork.LocalPlayer == null ? "local"
            : !string.IsNullOrEmpty(PhotonNetwork.LocalPlayer.UserId) ? PhotonNetwork.LocalPlayer.UserId
            : PhotonNetwork.LocalPlayer.ActorNumber.ToString();
    }

    /// <summary>The trade booth of a floor; it is refreshed when its floor's scene has been loaded.</summary>
    public class TradeBoothChecker : MonoBehaviour
    {
        /// <summary>What the booth does to refresh (its offers are read again).</summary>
        public UnityEvent onRefresh = new UnityEvent();

        public float LastRefreshTime { get; private set; } = -1f;

        public void RefreshTradeBooth()
        {
            LastRefreshTime = Time.time;
            onRefresh.Invoke();
        }
    }
}
