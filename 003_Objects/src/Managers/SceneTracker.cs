using UnityEngine.SceneManagement;

namespace Managers
{
    /// <summary>
    /// The map being played: the name of the active scene.
    /// </summary>
    public static class SceneTracker
    {
        public static string currentMap => SceneManager.GetActiveScene().name;
    }
}
