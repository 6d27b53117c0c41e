/// <summary>
/// The names of the settings the game keeps in PlayerPrefs.
/// </summary>
public static class PrefKeys
{
    public const string OFFERED_CONDITION = "offered_condition";
    public const string TUTORIAL_STATE = "tutorial_state";
    public const string MENU_THEME = "menu_theme";
    public const string FIRST_MENU_THEME = "first_menu_theme";
}
