/// <summary>The steps a task panel's progression sequence runs.</summary>
public enum SequenceItemTag
{
    /// <summary>The task is cleared: it completes and the panel closes.</summary>
    TaskClear
}
