using System;
using System.Collections.Generic;

public partial class FeedPooPeetato
{
    private readonly Dictionary<Action, Action<bool>> onEndHandlers = new Dictionary<Action, Action<bool>>();

    /// <summary>Raised when the feeding is done (the task passed).</summary>
    public event Action onEnd
    {
        add
        {
            Action<bool> handler = passed => { if (passed) value(); };
            onEndHandlers[value] = handler;
            OnComplete += handler;
        }
        remove
        {
            if (onEndHandlers.Remove(value, out var handler))
                OnComplete -= handler;
        }
    }
}

public partial class FeedPooPeetato
{
    /// <summary>Starts a feeding for the god: the panel opens on its monster.</summary>
    public void Cycle(int godIndex)
    {
        SetMonster(godIndex);
        gameObject.SetActive(true);
    }

    /// <summary>Takes away the foods fed, so the next feeding starts with none.</summary>
    public void DestroyFood()
    {
        if (foodStates == null)
            return;
        for (int i = 0; i < foods.Length; i++)
            if (foodStates[i])
                foods[i].gameObject.SetActive(false);
    }
}
