using UnityEngine.SceneManagement;

namespace Handlers
{
    /// <summary>
    /// Looks up the loaded scenes.
    /// </summary>
    public static partial class SceneHandler
    {
        /// <summary>Whether the scene of that name is loaded; gives it.</summary>
        public static bool GetScene(string name, out Scene scene)
        {
            scene = SceneManager.GetSceneByName(name);
            return scene.IsValid() && scene.isLoaded;
        }
    }
}
