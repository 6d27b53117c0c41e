using UnityEngine;
using UnityEngine.Events;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// The task a panel works on: its progress, whether it is complete, and who hears of the
    /// completion. It sits on the panel's game object.
    /// </summary>
    public partial class Task : MonoBehaviour
    {
        public UnityEvent OnCompletedTask = new();

        public bool IsComplete { get; private set; }

        public int Progress { get; private set; }

        public void IncrementProgress() => Progress++;

        /// <summary>Completes the task once; listeners hear of the first completion only.</summary>
        public void CompleteTask()
        {
            if (IsComplete) return;
            IsComplete = true;
            OnCompletedTask.Invoke();
        }

        /// <summary>Hides the panel the task sits on.</summary>
        public void Close() => gameObject.SetActive(false);
    }
}
