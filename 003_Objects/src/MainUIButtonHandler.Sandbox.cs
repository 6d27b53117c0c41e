using UnityEngine.Events;

/// <summary>
/// The button as the sandbox's pages use it: an event once its parts are set up, and switching it off.
/// </summary>
public partial class MainUIButtonHandler
{
    private bool initialComponentSetupDone;

    /// <summary>Raised once, the first time the button is drawn (its parts set up).</summary>
    public UnityEvent onInitialComponentSetup = new UnityEvent();

    /// <summary>The button's parts are set up once it starts: onInitialComponentSetup is raised.</summary>
    private void Start() => SetupComponentsOnce();

    /// <summary>Raises onInitialComponentSetup, the first time only.</summary>
    public void SetupComponentsOnce()
    {
        if (initialComponentSetupDone)
            return;
        initialComponentSetupDone = true;
        onInitialComponentSetup.Invoke();
    }

    /// <summary>Unselects the button.</summary>
    public void ToggleOff()
    {
        isSelected = false;
        UpdateButton();
    }
}
