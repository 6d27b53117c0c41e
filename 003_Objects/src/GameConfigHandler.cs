using UnityEngine;

/// <summary>How a map shows the progress of tasks: the legacy count, or waypoints to each task.</summary>
public enum TaskProgressIndicatorType
{
    Legacy,
    Waypoints
}

/// <summary>The running game's configuration: its kind and its map's settings.</summary>
public partial class GameConfigHandler : MonoBehaviour
{
    [System.Serializable]
    public class MapConfiguration
    {
        public TaskProgressIndicatorType TaskProgressIndicatorType = TaskProgressIndicatorType.Legacy;
    }

    public static GameConfigHandler Instance { get; private set; }

    public GameType GameType = GameType.Standard;

    public MapConfiguration MapConfig = new MapConfiguration();

    private void Awake() => Instance = this;
}
