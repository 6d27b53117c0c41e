using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The scene object that switches the game to another scene by name.</summary>
public class ScenesHandler : MonoBehaviour
{
    public void LoadScene(string sceneName) => SceneManager.LoadScene(sceneName);
}
