/// <summary>
/// The name a player is shown under: its own name, trimmed, or the default name when it has none.
/// </summary>
public class PlayerNameTags
{
    public string DefaultName = "Goose";

    public string GetPlayerName(string name) => string.IsNullOrWhiteSpace(name) ? DefaultName : name.Trim();
}
