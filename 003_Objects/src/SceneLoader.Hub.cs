using Handlers;
using UnityEngine.SceneManagement;

public static partial class SceneLoader
{
    private static int hubLoads;

    /// <summary>Whether the hub (the main menu) is on its first load of this run.</summary>
    public static bool InitialHubLoad => hubLoads <= 1;

    static SceneLoader()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == Scenes.MainMenu) hubLoads++;
        };
    }
}
