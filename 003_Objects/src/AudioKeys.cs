/// <summary>
/// The sounds played by key: each plays the clip of its name.
/// </summary>
public enum AudioKeys
{
    Monster,
    BugThud
}
