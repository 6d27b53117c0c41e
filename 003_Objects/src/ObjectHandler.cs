using Handlers;
using UnityEngine.SceneManagement;

/// <summary>
/// The start scenes' shared objects: the login manager's saved flags, and the way back to the start
/// scene.
/// </summary>
public class ObjectHandler : Singleton<ObjectHandler>
{
    public PlayerPrefsHandler mainLoginManagerPlayerPrefsHandler = new PlayerPrefsHandler();

    public void LoadStartScene() => SceneManager.LoadScene(Scenes.StartScene);
}
