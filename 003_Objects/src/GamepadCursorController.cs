/// <summary>
/// Holds the gamepad's selection among the GamepadCursorSelectables of the open panels; the selected
/// one follows the d-pad to its neighbours and is clicked with the south button.
/// </summary>
public class GamepadCursorController
{
    /// <summary>The one controller of the game.</summary>
    public static GamepadCursorController Instance { get; } = new();

    /// <summary>The selectable the gamepad is on, or null.</summary>
    public GamepadCursorSelectable Current { get; private set; }

    /// <summary>Moves the gamepad's selection to the selectable (null clears it).</summary>
    public void SwitchSelection(GamepadCursorSelectable selectable)
    {
        if (Current == selectable)
            return;

        if (Current != null)
            Current.SetSelected(false);

        Current = selectable;

        if (Current != null)
            Current.SetSelected(true);
    }
}
