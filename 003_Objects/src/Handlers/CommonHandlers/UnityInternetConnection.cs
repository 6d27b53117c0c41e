using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The internet connection check, and the alert shown when there is none.
    /// </summary>
    public class UnityInternetConnection : MonoBehaviour
    {
        private static UnityInternetConnection cached;

        public static UnityInternetConnection instance =>
            cached != null ? cached : cached = FindObjectOfType<UnityInternetConnection>() ?? new GameObject(nameof(UnityInternetConnection)).AddComponent<UnityInternetConnection>();

        [SerializeField] private GameObject noInternetAlert;

        public bool HasConnection => Application.internetReachability != NetworkReachability.NotReachable;

        /// <summary>Shows the alert when there is no connection (and hides it when there is).</summary>
        public void CheckInternetConnection()
        {
            if (noInternetAlert != null)
                noInternetAlert.SetActive(!HasConnection);
        }

        /// <summary>Hides the alert once the connection is back.</summary>
        public void TryHideNoInternetAlert()
        {
            if (noInternetAlert != null && HasConnection)
                noInternetAlert.SetActive(false);
        }
    }

    /// <summary>The language the texts are shown in.</summary>
    public static class LocalisationManager
    {
        /// <summary>The language in use (null until set up).</summary>
        public static string CurrentLanguage { get; private set; }

        /// <summary>Sets the language up from the player's prefs (English by default) when it isn't, or always when forced.</summary>
        public static void InitializeIfNeeded(bool force)
        {
            if (CurrentLanguage != null && !force) return;
            CurrentLanguage = PlayerPrefs.GetString("language", "English");
        }
    }
}
