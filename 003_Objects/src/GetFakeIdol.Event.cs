/*
 * Adapts OnComplete, which reports whether the task passed, into a parameterless event raised only
 * on a pass. The dictionary keeps each wrapper so that remove can unsubscribe the exact delegate
 * it added.
 */
using System;
using System.Collections.Generic;

public partial class GetFakeIdol
{
    private readonly Dictionary<Action, Action<bool>> onFakeIdolEventHandlers = new Dictionary<Action, Action<bool>>();

    /// <summary>Raised when the fake idol was taken (the task passed).</summary>
    public event Action onFakeIdolEvent
    {
        add
        {
            Action<bool> handler = passed => { if (passed) value(); };
            onFakeIdolEventHandlers[value] = handler;
            OnComplete += handler;
        }
        remove
        {
            if (onFakeIdolEventHandlers.Remove(value, out var handler))
                OnComplete -= handler;
        }
    }
}
