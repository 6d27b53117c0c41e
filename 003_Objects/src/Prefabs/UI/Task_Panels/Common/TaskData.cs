using System.Collections.Generic;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>A task's data: its settings by key (e.g. "ClickSFXHelper.prevent_click_sound").</summary>
public class TaskData
{
    public readonly Dictionary<string, object> values = new Dictionary<string, object>();
}

/// <summary>Reads a task's settings.</summary>
public static class TaskDataUtility
{
    /// <summary>The setting of the key when the task has it, of the type asked.</summary>
    public static bool GetValue<T>(TaskData data, string key, out T value)
    {
        if (data != null && key != null && data.values.TryGetValue(key, out object found) && found is T typed)
        {
            value = typed;
            return true;
        }
        value = default;
        return false;
    }
}
