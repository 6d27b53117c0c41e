/// <summary>
/// The music tracks: the menu's, a level's and the login scene's.
/// </summary>
public enum ETrackType
{
    MENU,
    LEVEL,
    LOGIN
}
