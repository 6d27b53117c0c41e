using UnityEngine;

/// <summary>Finds the game's managers and references in the scene.</summary>
public static class ManagementServices
{
    /// <summary>The scene's manager of the type, or null.</summary>
    public static T GetManager<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>The scene's object of the type, if there is one.</summary>
    public static bool TryRetrieveReference<T>(out T reference) where T : Object
    {
        reference = Object.FindObjectOfType<T>();
        return reference != null;
    }
}

/// <summary>Reaches the game's managers, cameras and players from anywhere.</summary>
public static partial class MonoBehaviourHelper
{
    /// <summary>The game's cameras.</summary>
    public partial class Cameras
    {
        /// <summary>The camera that draws the scene.</summary>
        public Camera VisualsCamera => Camera.main;
    }

    private static readonly Cameras cameras = new Cameras();

    public static Cameras GetCamera() => cameras;

    public static Managers.GameManagers.GameManager GetGameManager() => Managers.GameManagers.GameManager.Instance;

    public static MapManager GetMapManager() => MapManager.Instance;

    public static Managers.PlayerManager GetPlayerManager() => Managers.PlayerManager.Instance;

    /// <summary>
    /// Runs the operations queued from other threads, on the main thread, once a frame.
    /// </summary>
    public class MainThreadRunner : MonoBehaviour
    {
        public readonly System.Collections.Concurrent.ConcurrentQueue<System.Action> mainThreadOps = new System.Collections.Concurrent.ConcurrentQueue<System.Action>();

        private void Update()
        {
            while (mainThreadOps.TryDequeue(out var op))
                op();
        }
    }

    private static MainThreadRunner runner;

    /// <summary>The main thread's runner (made on first use).</summary>
    public static MainThreadRunner Instance => runner != null ? runner : runner = new GameObject(nameof(MainThreadRunner)).AddComponent<MainThreadRunner>();
}
