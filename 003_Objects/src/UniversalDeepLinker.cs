using System;
using ImaginationOverflow.UniversalDeepLinking;

/// <summary>The game's deep links: raised when a link opens the game.</summary>
public static class UniversalDeepLinker
{
    public static event Action DeeplinkArrivedEvent;

    static UniversalDeepLinker()
    {
        DeepLinkManager.Instance.LinkActivated += _ => DeeplinkArrivedEvent?.Invoke();
    }
}
