/// <summary>
/// The values the game builds a room's custom properties from: the room's mode.
/// </summary>
public static class BuildCustomProperties
{
    public enum GameMode
    {
        Standard,
        CoopCloneHunt
    }
}
