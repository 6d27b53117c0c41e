/// <summary>
/// How the gamepad cursor looks for the step of a panel: open to grab on a grab step, pointing on a
/// click step, and plain otherwise.
/// </summary>
public class GamepadCursor_Settings
{
    private static GamepadCursor_Settings instance;

    public static GamepadCursor_Settings Get() => instance ??= new GamepadCursor_Settings();

    /// <summary>The kind of step the cursor is set for.</summary>
    public SimpleInteractions_IO.WorkflowStep.WorkflowType CursorState { get; private set; }

    public void SetCursorState(SimpleInteractions_IO.WorkflowStep.WorkflowType type)
    {
        CursorState = type;
        GamepadCursor cursor = GamepadCursor.Get();
        if (cursor != null)
            cursor.SetState(type == SimpleInteractions_IO.WorkflowStep.WorkflowType.Click, false, false,
                type == SimpleInteractions_IO.WorkflowStep.WorkflowType.Grab);
    }
}
