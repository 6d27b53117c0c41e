/// <summary>
/// The player's loadout, sent along when joining a room whose mode asks for it.
/// </summary>
public static class PlayerLoadOuts
{
    public static string[] loadOut = new string[0];
}
