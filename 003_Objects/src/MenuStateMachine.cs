using System;

/// <summary>
/// The main menu's screens as states: one is current, and changing it tells the listeners.
/// </summary>
public class MenuStateMachine : Singleton<MenuStateMachine>
{
    public enum States
    {
        MainMenu,
        ModeSelect,
        MapSelect,
        QuickPlayScreenStart
    }

    public static MenuStateMachine Ins => Instance;

    public States CurrentState { get; private set; }

    /// <summary>Raised with the old and the new state.</summary>
    public event Action<States, States> OnStateChanged;

    public void ChangeState(States state)
    {
        States old = CurrentState;
        CurrentState = state;
        OnStateChanged?.Invoke(old, state);
    }
}
