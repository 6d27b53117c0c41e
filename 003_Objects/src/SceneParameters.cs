using UnityEngine.SceneManagement;

/// <summary>
/// How GameSceneManager loads a scene.
/// </summary>
public class SceneParameters
{
    public enum LoadMode
    {
        SINGLE,
        ADDITIVE
    }

    public LoadMode loadMode = LoadMode.SINGLE;
    public LoadSceneMode loadSceneMode = LoadSceneMode.Single;
}
