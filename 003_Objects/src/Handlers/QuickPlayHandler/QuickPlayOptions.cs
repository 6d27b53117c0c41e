/*
 * Quick play search settings: the search type, the game mode as a byte, a level gate, main and
 * alternate languages as ints, and whether chat translation is included.
 */
namespace Handlers.QuickPlayHandler;

public struct QuickPlayOptions
{
    public QuickPlayHandler.EQuickPlaySearchType QuickPlaySearchType;

    public byte GameMode;

    public int LevelGate;

    public int MainLanguage;

    public int AlternateLanguage;

    public bool IncludeChatTranslation;
}
