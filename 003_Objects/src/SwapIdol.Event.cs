using System;
using System.Collections.Generic;

public partial class SwapIdol
{
    private readonly Dictionary<Action, Action<bool>> onSwapEventHandlers = new Dictionary<Action, Action<bool>>();

    /// <summary>Raised when the idols were swapped (the task passed).</summary>
    public event Action onSwapEvent
    {
        add
        {
            Action<bool> handler = passed => { if (passed) value(); };
            onSwapEventHandlers[value] = handler;
            OnComplete += handler;
        }
        remove
        {
            if (onSwapEventHandlers.Remove(value, out var handler))
                OnComplete -= handler;
        }
    }
}

public partial class SwapIdol
{
    /// <summary>The time (seconds) the swap may take.</summary>
    public int swapSeconds;

    /// <summary>Starts a swap of the idol at the index, with the time given.</summary>
    public void StartSwap(int idolIndex, int seconds)
    {
        swapSeconds = seconds;
        UpdateIdolIndex(idolIndex);
    }
}
