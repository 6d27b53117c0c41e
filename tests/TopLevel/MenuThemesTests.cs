/*
 * Checks that menu theme choices follow date windows measured in Unix seconds against the current
 * time. The first chosen entry whose window holds now wins, and an empty string comes back when
 * none does. A theme's dated overrides replace its base values only while their window is open.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Tests.TopLevel
{
    public class MenuThemesTests
    {
        /// <summary>
        /// Read once, so every window below is built around the same instant; offsets of 10 to 200
        /// seconds leave margin for the test's running time.
        /// </summary>
        private static readonly long Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        [Fact]
        public void FirstChosenThemeIsTheFirstWhoseDateWindowHoldsNow()
        {
            var data = new MenuThemes.MenuThemeData
            {
                firstChosenThemes = new[]
                {
                    new MenuThemes.ChosenMenuTheme { themeName = "past", startDate = Now - 200, endDate = Now - 100 },
                    new MenuThemes.ChosenMenuTheme { themeName = "future", startDate = Now + 100, endDate = Now + 200 },
                    new MenuThemes.ChosenMenuTheme { themeName = "current", startDate = Now - 100, endDate = Now + 100 },
                },
                firstChosenBackgrounds = new[] { new MenuThemes.ChosenMenuTheme { themeName = "old", startDate = 0, endDate = Now - 1 } },
            };
            // "past" closed 100 s ago and "future" opens in 100 s, so the third entry is the first
            // that matches and its position alone does not decide.
            Assert.Equal("current", data.GetFirstChosenTheme());
            // The only background ended at Now - 1, so nothing matches.
            Assert.Equal(string.Empty, data.GetFirstChosenBackground());
        }

        [Fact]
        public void DatedOverrideWinsOnlyInsideItsWindowAndOverABaseValue()
        {
            var theme = new MenuThemes.MenuTheme
            {
                menuTheme = "base", menuSplash = "splash",
                availableDates = new List<MenuThemes.MenuThemeDate>
                {
                    new MenuThemes.MenuThemeDate { menuTheme = "expired", startDate = 0, endDate = Now - 10 },
                    new MenuThemes.MenuThemeDate { menuTheme = "holiday", startDate = Now - 10, endDate = Now + 10 },
                },
            };
            Assert.True(theme.CanShow());
            Assert.Equal("holiday", theme.GetMenuTheme());
            Assert.Equal("splash", theme.GetMenuSplash());
            // Removing index 1 drops "holiday" and leaves only the expired window.
            theme.availableDates.RemoveAt(1);
            Assert.False(theme.CanShow());
            Assert.Equal(string.Empty, theme.GetMenuTheme());
        }
    }
}
