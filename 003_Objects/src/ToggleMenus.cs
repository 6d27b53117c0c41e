using UnityEngine.SceneManagement;

/// <summary>Switches the menus around; a scene reload puts every menu back to its start.</summary>
public static class ToggleMenus
{
    /// <summary>Loads the active scene again (in the background with async).</summary>
    public static void ReloadScene(bool async)
    {
        Scene scene = SceneManager.GetActiveScene();
        if (async)
            SceneManager.LoadSceneAsync(scene.buildIndex);
        else
            SceneManager.LoadScene(scene.buildIndex);
    }
}
