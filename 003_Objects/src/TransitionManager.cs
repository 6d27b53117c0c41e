using System;
using System.Collections;

/// <summary>
/// The screen transition between the menus and a game: Transition starts it, and on its next frame
/// the listeners of onTransitionStart run (so a listener added right after the call still runs).
/// </summary>
public partial class TransitionManager : Singleton<TransitionManager>
{
    /// <summary>Raised when a transition starts; its listeners are cleared once it has run.</summary>
    public event Action onTransitionStart;

    public bool IsTransitioning { get; private set; }

    public void Transition()
    {
        if (IsTransitioning) return;
        IsTransitioning = true;
        StartCoroutine(C_Transition());
    }

    private IEnumerator C_Transition()
    {
        yield return null;
        var listeners = onTransitionStart;
        onTransitionStart = null;
        listeners?.Invoke();
        IsTransitioning = false;
    }
}
