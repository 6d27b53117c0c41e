/// <summary>
/// The values of EPanelTutorialEvent that WipeDown_IO.cs name.
/// </summary>
public enum EPanelTutorialEvent
{
    WIPE_GAME_START
}
