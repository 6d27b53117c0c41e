using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>The key of a task in the catalogue: its id and its room.</summary>
    public struct TaskDatabaseKey
    {
        public string taskId;
        public string roomName;

        public TaskDatabaseKey(string taskId, string roomName)
        {
            this.taskId = taskId;
            this.roomName = roomName;
        }
    }

    /// <summary>The scene a task is played in: its table's variant and whether its blood is cleared.</summary>
    public class TaskScene : MonoBehaviour
    {
        public bool ShouldForceClearBlood;
        public int TableVariant;
    }

    /// <summary>A scene's table: the variant it is set up as.</summary>
    public class TableInitializer : MonoBehaviour
    {
        public int tableVariant;
    }

    /// <summary>A kitchen scene's sink, which can be switched on or off.</summary>
    public class KitchenSink : MonoBehaviour
    {
        [SerializeField] private GameObject water;

        public bool IsOn { get; private set; }

        public void ForceSwitchSink(bool on)
        {
            IsOn = on;
            if (water != null)
                water.SetActive(on);
        }
    }
}
