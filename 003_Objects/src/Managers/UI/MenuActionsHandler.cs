using UnityEngine;

namespace Managers.UI
{
    /// <summary>The bar of the menu's actions, hidden while a full panel (an NPC chat) is open.</summary>
    public class MenuActionsHandler : MonoBehaviour
    {
        private static MenuActionsHandler instance;

        /// <summary>The bar of the scene (found even while hidden).</summary>
        public static MenuActionsHandler Instance => instance != null ? instance : instance = FindObjectOfType<MenuActionsHandler>(true);
    }
}
