using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Whether the local account is gagged: by the server, or softly by the client (kept across runs).
    /// </summary>
    public class GagManager : Singleton<GagManager>
    {
        private const string SoftGagKey = "SoftGaggedAccount";

        public bool DidServerGagThePlayer;
        public bool GGDInitialized;

        public void SoftGagAccount()
        {
            PlayerPrefs.SetInt(SoftGagKey, 1);
            PlayerPrefs.Save();
        }

        public bool IsAccountSoftGagged() => PlayerPrefs.GetInt(SoftGagKey, 0) == 1;
    }
}
