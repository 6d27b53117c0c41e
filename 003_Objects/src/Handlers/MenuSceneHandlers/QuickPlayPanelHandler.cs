using Handlers.QuickPlayHandler;
using Managers;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The quick play panel of the menu scene: its button searches a room to join with the player's menu settings.
    /// </summary>
    public class QuickPlayPanelHandler : MonoBehaviour
    {
        /// <summary>The lobby's SQL filter: rooms still open to players.</summary>
        public const string RoomsOpenQuery = "C0 = 0";

        /// <summary>The mode the menu keeps (its quick play tiles' choice), the player's lobby language and level gate, chat-translated rooms as the player's toggle says.</summary>
        public void QuickPlay()
        {
            MenuSceneHandler menu = MenuSceneHandler.Instance;
            var options = new QuickPlayOptions
            {
                QuickPlaySearchType = QuickPlayHandler.QuickPlayHandler.EQuickPlaySearchType.FilteredRoom,
                GameMode = (byte)(menu != null ? menu.GetSelectedGamemode() : EGameMode.Classic),
                LevelGate = PlayerPrefs.GetInt(MenuSceneHandler.LEVEL_GATE_KEY, 0),
                MainLanguage = PlayerPrefs.GetInt(MenuSceneHandler.LANGUAGE_KEY, (int)SystemLanguage.English),
                AlternateLanguage = -1,
                IncludeChatTranslation = menu != null && menu.liveTranslationsToggle != null && menu.liveTranslationsToggle.isOn
            };
            MainManager.I.qpHandler.SearchForRooms(options, RoomsOpenQuery);
        }
    }
}
