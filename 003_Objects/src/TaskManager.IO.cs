using System;
using System.Collections.Generic;

/// <summary>
/// The task panels that run as IOs: each open panel registers its IO id while it is enabled, and
/// the task manager holds the value of each IO (what the task asks of it, such as depositing or
/// withdrawing).
/// </summary>
public partial class TaskManager
{
    /// <summary>The carnival's tasks.</summary>
    public static class Carnival
    {
        public enum TaskType
        {
            None,
            Dunktank_IO
        }
    }

    /// <summary>How the panels are driven now.</summary>
    public TaskHandlingMode taskHandlingMode = TaskHandlingMode.ManualControl;

    /// <summary>Raised when an IO registers, and when it drops, for whoever sends it on.</summary>
    public event Action<int> OnIORegistered;
    public event Action<int> OnIODropped;

    private readonly HashSet<int> registeredIOs = new HashSet<int>();
    private readonly Dictionary<int, object> ioValues = new Dictionary<int, object>();

    public void SendRegisterIO(int ioid)
    {
        if (registeredIOs.Add(ioid))
            OnIORegistered?.Invoke(ioid);
    }

    public void SendDropIO(int ioid)
    {
        if (registeredIOs.Remove(ioid))
            OnIODropped?.Invoke(ioid);
    }

    public bool IsIORegistered(int ioid) => registeredIOs.Contains(ioid);

    /// <summary>The IO's value; null while none was set.</summary>
    public object GetIOValue(int ioid) => ioValues.TryGetValue(ioid, out object value) ? value : null;

    public void SetIOValue(int ioid, object value) => ioValues[ioid] = value;
}
