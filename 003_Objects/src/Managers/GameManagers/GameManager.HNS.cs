using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game's texts.</summary>
        public class LocaleTable
        {
            public string Get(string key) => Localization.Instance.GetLocalizedString(key);
        }

        /// <summary>The local player as the game sees it: the room it is in.</summary>
        public class CurrentPlayer
        {
            public string playerRoomType => PlayableEntity.Instance != null ? PlayableEntity.Instance.RoomName : null;
        }

        public static LocaleTable Locale { get; } = new LocaleTable();

        public static CurrentPlayer CPlayer { get; } = new CurrentPlayer();
    }
}
