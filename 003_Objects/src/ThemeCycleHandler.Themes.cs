using System;
using System.Linq;

public partial class ThemeCycleHandler
{
    public MenuThemes.MenuTheme[] themes = new MenuThemes.MenuTheme[0];

    /// <summary>Offers the themes (by name; a slot not loaded yet is skipped), then runs initialized.</summary>
    public void Initialize(MenuThemes.MenuTheme[] newThemes, Action initialized)
    {
        themes = newThemes.Where(theme => theme != null).ToArray();
        SetPossibleValues(themes.Select(theme => theme.loopName ?? theme.themeName).ToArray());
        initialized?.Invoke();
    }
}
