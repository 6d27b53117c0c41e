/// <summary>
/// The values of ELevelTexts that AIControllerDummy.cs name.
/// </summary>
public enum ELevelTexts
{
    UI_SPECTRATE_BUTTON_TEXT,
    UI_SPECTRATE_BUTTON_TEXT_FAR
}
