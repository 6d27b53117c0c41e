using System;

/// <summary>
/// The panels' tutorial steps: a panel reports a step, the tutorial listening hears it.
/// </summary>
public static class TutorialEventManager
{
    /// <summary>Raised with each tutorial step a panel reports.</summary>
    public static event Action<EPanelTutorialEvent> OnTutorialEvent;

    /// <summary>The last step reported.</summary>
    public static EPanelTutorialEvent? LastEvent { get; private set; }

    public static void InvokeTutorialEvent(EPanelTutorialEvent _event)
    {
        LastEvent = _event;
        OnTutorialEvent?.Invoke(_event);
    }
}
