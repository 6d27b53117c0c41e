using UnityEngine;

namespace Global.MMO.ProgressionSystem
{
    /// <summary>
    /// The cosmetic locker's UI: shown or hidden once the player's cosmetics are loaded.
    /// </summary>
    public class CosmeticLockerUIManager : MonoBehaviour
    {
        public static CosmeticLockerUIManager Instance { get; private set; }

        public GameObject panelHolder;

        public bool hasLoadedCosmetics;

        private void Awake() => Instance = this;

        public void ShowUI(bool show) => panelHolder.SetActive(show);
    }
}
