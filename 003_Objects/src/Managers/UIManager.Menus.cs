using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The HUD's sub menus (the politics panel among them): one shows at a time unless kept.
    /// </summary>
    public partial class UIManager
    {
        public GameObject politicsPanel;

        private GameObject openSubMenu;

        public void OpenSubMenu(GameObject menu, bool keepOthersOpen)
        {
            if (!keepOthersOpen && openSubMenu != null && openSubMenu != menu)
                openSubMenu.SetActive(false);
            openSubMenu = menu;
            if (menu != null)
                menu.SetActive(true);
        }

        public void OpenPoliticsPanel() => OpenSubMenu(politicsPanel, false);

        /// <summary>Whether the open sub menu is the given menu (its object is named after it) and shows.</summary>
        public static bool IsMenuActive(EMenus menu) =>
            Instance != null && Instance.openSubMenu != null && Instance.openSubMenu.activeInHierarchy && Instance.openSubMenu.name == menu.ToString();
    }
}
