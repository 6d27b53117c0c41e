using UnityEngine;

namespace Managers
{
    /// <summary>The main menu's panels: the menu itself, the store, and a player's profile.</summary>
    public partial class UIManager
    {
        public GameObject mainMenuPanel;
        public GameObject storePanel;
        public GameObject profilePanel;

        /// <summary>The user the profile panel shows.</summary>
        public UserManager.User ProfileUser { get; private set; }

        public GameObject GetMainMenuPanel() => mainMenuPanel;

        /// <summary>Leaves the panel for the store.</summary>
        public void OpenStorePanel(GameObject from) => SwitchPanel(from, storePanel);

        /// <summary>Leaves the panel for the user's profile.</summary>
        public void OpenProfilePanel(GameObject from, UserManager.User user)
        {
            ProfileUser = user;
            SwitchPanel(from, profilePanel);
        }

        private static void SwitchPanel(GameObject from, GameObject to)
        {
            if (from != null)
                from.SetActive(false);
            if (to != null)
                to.SetActive(true);
        }
    }
}
