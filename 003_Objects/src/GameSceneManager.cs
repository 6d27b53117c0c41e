using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes and tells which one is current; OnSceneChange is raised once a scene is loaded
/// (true when it is the download scene).
/// </summary>
public static class GameSceneManager
{
    /// <summary>
    /// The current scene, by name.
    /// </summary>
    public class SceneState
    {
        public string currentScene;
    }

    public const string DownloadScene = "Download";

    public static readonly SceneState State = new SceneState();

    public static event Action<bool> OnSceneChange;

    public static void LoadScene(string sceneName, SceneParameters parameters)
    {
        SceneManager.LoadScene(sceneName, parameters.loadMode == SceneParameters.LoadMode.ADDITIVE ? LoadSceneMode.Additive : parameters.loadSceneMode);
        State.currentScene = sceneName;
        OnSceneChange?.Invoke(sceneName == DownloadScene);
    }

    public static void TransitionToScene(string sceneName) => LoadScene(sceneName, new SceneParameters());
}
