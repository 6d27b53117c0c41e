using UnityEngine.SceneManagement;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>Starts the app over from its first scene.</summary>
    public class CoreGHandler : Singleton<CoreGHandler>
    {
        public void ResetApp() => SceneManager.LoadScene(Scenes.StartScene);
    }
}
