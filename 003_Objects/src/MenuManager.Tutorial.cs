using System.Collections.Generic;
using Managers.GameManagers;
using UnityEngine;

/// <summary>
/// The menus the tutorial opens: the menus by type, quick play, and the task flow panels by task.
/// </summary>
public partial class MenuManager
{
    /// <summary>The menus' objects by type.</summary>
    public readonly Dictionary<EMenuType, GameObject> menus = new Dictionary<EMenuType, GameObject>();

    /// <summary>The task flow panels by task id, made as the tasks are used.</summary>
    public readonly Dictionary<string, TaskUI> taskFlows = new Dictionary<string, TaskUI>();

    public EMenuType? OpenedMenu { get; private set; }
    public bool InQuickPlay { get; private set; }

    /// <summary>The modal's picture shown while the next menu loads.</summary>
    public EModalSprites LoadingSprite { get; private set; }

    public void OpenMenu(EMenuType type)
    {
        foreach (var pair in menus)
            if (pair.Value != null) pair.Value.SetActive(pair.Key == type);
        OpenedMenu = type;
    }

    public void OpenMenuAndLoadWhenHidden(EMenuType type, EModalSprites loadingSprite)
    {
        LoadingSprite = loadingSprite;
        OpenMenu(type);
    }

    /// <summary>The menu of that type as its component T (null when it has none).</summary>
    public T GetMenu<T>(EMenuType type) where T : Component => menus.TryGetValue(type, out GameObject menu) && menu != null ? menu.GetComponent<T>() : null;

    public void QuickPlay(bool start) => InQuickPlay = start;

    /// <summary>Opens the task's flow panel (made the first time).</summary>
    public void OpenTaskUseFlow(string taskId)
    {
        TaskUI flow = GetTaskFlowUI(taskId);
        flow.gameObject.SetActive(true);
    }

    public TaskUI GetTaskFlowUI(string taskId)
    {
        if (!taskFlows.TryGetValue(taskId, out TaskUI flow) || flow == null)
        {
            flow = new GameObject("TaskFlow " + taskId).AddComponent<TaskUI>();
            flow.taskId = taskId;
            taskFlows[taskId] = flow;
        }
        return flow;
    }

    /// <summary>Closes the open task flow panels (their close actions run unless silently).</summary>
    public void CloseTaskFlowUI(bool closeAll, bool silently)
    {
        foreach (TaskUI flow in taskFlows.Values)
        {
            if (flow == null || !flow.gameObject.activeSelf) continue;
            if (silently) flow.gameObject.SetActive(false);
            else flow.Close();
            if (!closeAll) break;
        }
    }
}
