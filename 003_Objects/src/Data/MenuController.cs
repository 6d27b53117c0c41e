namespace Data
{
    /// <summary>
    /// The menu's state: which screen it shows, and whether the player is finding lobbies or creating a game.
    /// </summary>
    public partial class MenuController : Singleton<MenuController>
    {
        public enum MenuType
        {
            MAIN,
            INVENTORY,
            SHOP
        }

        /// <summary>The screen the menu shows now.</summary>
        public static MenuType menuOnAppearance;

        public bool isFindingLobbies;
        public bool isCreatingGame;
    }
}
