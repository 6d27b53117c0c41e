using UnityEngine.SceneManagement;

namespace SharedContent
{
    public static class AppUtilities
    {
        /// <summary>Starts the game again from its first scene.</summary>
        public static void RestartGame() => SceneManager.LoadScene(0);
    }
}
