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
    }
}
