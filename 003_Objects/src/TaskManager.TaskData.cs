/// <summary>The task manager's data: the task buttons' asset.</summary>
public partial class TaskManager
{
    public TaskDataManager taskDataManager = new TaskDataManager();
}

/// <summary>The tasks' data assets.</summary>
[System.Serializable]
public class TaskDataManager
{
    /// <summary>The task buttons' data (a sabotage button's data asset).</summary>
    public UnityEngine.Object taskButtonsData;
}
