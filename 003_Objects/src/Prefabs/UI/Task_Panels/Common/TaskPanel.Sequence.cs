using System;
using System.Collections;
using System.Linq;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>
    /// Runs the progression step at once (TaskClear: the task completes and the panel closes, once) and
    /// then the callback; the enumerator handed back has nothing left to wait for.
    /// </summary>
    protected IEnumerator RunProgressionSequence(SequenceItemTag tag, Action onDone)
    {
        if (tag == SequenceItemTag.TaskClear)
            CompleteTask();

        onDone?.Invoke();
        return Enumerable.Empty<object>().GetEnumerator();
    }
}
