using UnityEngine;

namespace Handlers.DownloadHandlers
{
    /// <summary>
    /// The landing screen: its over-the-air download panel.
    /// </summary>
    public class LandingUIManager : Singleton<LandingUIManager>
    {
        [SerializeField] private GameObject otaPanel;

        public bool IsOTAPanelOpen => otaPanel != null && otaPanel.activeSelf;

        public void OpenOTAPanel()
        {
            if (otaPanel != null) otaPanel.SetActive(true);
        }

        /// <summary>The download was cancelled: closes the download panel.</summary>
        public void OnCancelOTADownloadPressed()
        {
            if (otaPanel != null) otaPanel.SetActive(false);
        }
    }
}
