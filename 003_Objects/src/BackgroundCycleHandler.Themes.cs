/*
 * Replaces the theme list and offers each remaining theme's name as a choice.
 */
using System.Linq;

public partial class BackgroundCycleHandler
{
    public MenuThemes.MenuTheme[] themes = new MenuThemes.MenuTheme[0];

    /// <summary>Offers the background themes, by name.</summary>
    public void Initialize(MenuThemes.MenuTheme[] newThemes)
    {
        // Nulls are dropped before the names are taken, so names line up by index with themes.
        themes = newThemes.Where(theme => theme != null).ToArray();
        SetPossibleValues(themes.Select(theme => theme.themeName).ToArray());
    }
}
