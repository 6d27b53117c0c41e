/// <summary>
/// The item's text in the player's language, as the bug report's categories read it.
/// </summary>
public partial class TranslationItem
{
    public string Translate() => text;
}
