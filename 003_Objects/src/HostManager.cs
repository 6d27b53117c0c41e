using UnityEngine.SceneManagement;

/// <summary>
/// The program's host: restarting the game goes back to its first scene.
/// </summary>
public static class HostManager
{
    public static void RestartGame() => SceneManager.LoadScene(0);
}
