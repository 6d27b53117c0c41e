using System;
using UnityEngine;

namespace Systems.Tasks_Management
{
    /// <summary>
    /// Launches a task's panel from the playfield: the task's token, and the game events its
    /// panel sends (such as the task being won).
    /// </summary>
    public class TaskLauncher : MonoBehaviour
    {
        /// <summary>The token of the task launched (such as "Task_ShootingDucks").</summary>
        public string _taskToken;

        /// <summary>Raised with the object that sent a game event.</summary>
        public event Action<GameObject> OnGameEvent;

        public void ReceiveGameEvent(GameObject sender) => OnGameEvent?.Invoke(sender);
    }
}
