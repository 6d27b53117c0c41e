using Managers.GameManagers;
using UnityEngine.SceneManagement;

namespace Handlers
{
    /// <summary>The scene the game shows and the map the match plays, for handlers that act by where the game is.</summary>
    public static class SceneLoaderHandler
    {
        public static string currentScene => SceneManager.GetActiveScene().name;

        public static EMap currentMapName => (EMap)Shared.MapId;
    }

    /// <summary>The game's scene names, and the map being played.</summary>
    public static class Scenes
    {
        public const string Headquarter = "Headquarter";
        public const string MainMenu = "MainMenu";
        public const string Login = "Login";
        public const string Lobby = "Lobby";

        /// <summary>The build index of the scene the game starts in.</summary>
        public const int StartScene = 0;

        public static EMap currentMap => SceneLoaderHandler.currentMapName;
    }
}
