using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The open task panel's service: the button that closes it and where it stands, the tasks
/// reported complete by name, and the event of the room being unloaded.
/// </summary>
public partial class TaskManager : Singleton<TaskManager>
{
    public static event Action OnUnloadRoom;

    /// <summary>
    /// A stage of the game mode's tasks (prepare, start), told to whoever listens.
    /// </summary>
    public static event Action<EGameMode, ETaskHandler> OnTaskEvent;

    /// <summary>
    /// How many values a task draws at random (the trajectory task's planets).
    /// </summary>
    public int RandomAmount;
    public Button closeButton;

    private static readonly List<string> completedTasks = new List<string>();
    private Vector3 closePosition;

    /// <summary>
    /// The names of the tasks the local player completed.
    /// </summary>
    public static IReadOnlyList<string> GetPlayerTasks => completedTasks;

    public Transform GetTransform => transform;

    public static void Event(EGameMode mode, ETaskHandler stage) => OnTaskEvent?.Invoke(mode, stage);

    public static void TaskComplete(string taskName, bool finished = true)
    {
        if (finished && !completedTasks.Contains(taskName))
            completedTasks.Add(taskName);
        // The open panel of that name has won: its task is done.
        if (finished)
            foreach (Prefabs.UI.Task_Panels.Common.Task task in FindObjectsOfType<Prefabs.UI.Task_Panels.Common.Task>())
                if (task.TryGetComponent(out Prefabs.UI.Task_Panels.Common.TaskPanel panel) && panel.GetType().Name == taskName) task.CompleteTask();
    }

    /// <summary>
    /// A wrong answer in the named task: the close button blinks.
    /// </summary>
    public static void TaskExclaim(string taskName)
    {
        Debug.Log($"[TaskManager] wrong answer in {taskName}");
        Instance.StartCoroutine(Instance.BlinkButton());
    }

    public void SetCurrentTaskCloseButton(Button button) => closeButton = button;

    public Vector3 GetClosePosition() => closeButton != null ? closeButton.transform.position : closePosition;

    public void SetClosePosition(Vector3 position)
    {
        closePosition = position;
        if (closeButton != null)
            closeButton.transform.position = position;
    }

    /// <summary>
    /// While held (an item is dragged), the close button does not close the panel.
    /// </summary>
    public void HoldEvent(bool hold)
    {
        if (closeButton != null)
            closeButton.interactable = !hold;
    }

    public void FinishTask()
    {
        if (closeButton != null)
            closeButton.onClick.Invoke();
    }

    public IEnumerator BlinkButton(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < 6 && closeButton != null; i++)
        {
            closeButton.gameObject.SetActive(!closeButton.gameObject.activeSelf);
            yield return new WaitForSeconds(0.15f);
        }
    }
}
