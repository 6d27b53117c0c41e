using UnityEngine.SceneManagement;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The scene being played.
    /// </summary>
    public static class SceneChanger
    {
        public static string CurrentScene => SceneManager.GetActiveScene().name;
    }
}
