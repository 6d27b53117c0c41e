/// <summary>
/// The level editor's state the menu reads: whether the new main menu is used, the tutorial
/// editor open (its Using is the object being edited, null when none), and the tag of errors
/// meant for players.
/// </summary>
public class EditorHandler : Singleton<EditorHandler>
{
    public class EditorPresence
    {
        public object Using;
    }

    /// <summary>An error title with this tag is shown to players without a title.</summary>
    public const string UserfacingErrorTag = "[userfacing]";

    public bool NewMainMenu = true;

    public EditorPresence TutorialExistingEditorPresent = new EditorPresence();
}
