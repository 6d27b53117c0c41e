using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Runs a task of the level: its time limit, the player doing it, its description (mouse or
    /// gamepad), the gamepad cursor's highlight of its objects, and its completion.
    /// </summary>
    public class TaskController : MonoBehaviour
    {
        /// <summary>Seconds the task may take; 0 for no limit.</summary>
        [SerializeField] private float timeLimit;

        [SerializeField] private TaskDescriptionController descriptionController;

        /// <summary>How much the object under the gamepad cursor grows.</summary>
        [SerializeField] private float highlightScale = 1.1f;

        private float elapsed;

        public event Action OnTaskCompleted;

        /// <summary>Whether the task's time ran out.</summary>
        public bool isTaskTimeOut { get; private set; }

        public bool IsComplete { get; private set; }

        /// <summary>The player doing the task (the local player).</summary>
        public PlayerController PlayerController => OwnedPlayerController.localPlayer;

        public TaskDescriptionController DescriptionController => descriptionController;

        private void Update()
        {
            if (IsComplete || timeLimit <= 0f || isTaskTimeOut) return;
            elapsed += Time.deltaTime;
            isTaskTimeOut = elapsed >= timeLimit;
        }

        /// <summary>The gamepad connected: the task shows its gamepad description.</summary>
        public void GamepadConnected()
        {
            if (descriptionController != null)
                descriptionController.ChangeCurrentDescription(1);
        }

        /// <summary>
        /// Grows the objects with the tag that lie within the radius of the gamepad cursor, and puts
        /// the others back to their size.
        /// </summary>
        public void GamepadCursorHighlight(GamepadCursor cursor, string objectTag, float radius)
        {
            if (cursor == null) return;
            Vector3 cursorPosition = cursor.transform.position;
            foreach (GameObject target in GameObject.FindGameObjectsWithTag(objectTag))
            {
                bool near = Vector3.Distance(target.transform.position, cursorPosition) <= radius;
                target.transform.localScale = Vector3.one * (near ? highlightScale : 1f);
            }
        }

        public void CompleteTask()
        {
            if (IsComplete) return;
            IsComplete = true;
            OnTaskCompleted?.Invoke();
        }
    }
}
