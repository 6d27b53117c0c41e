using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu Themes Scriptable Object. Holds settings about which themes to pick and what to do when specific dates pass
/// </summary>
public partial class MenuThemes : RaldeTra
{
    public MenuThemeData menuThemes;

    public Sprite defaultMenuTheme;

    public bool skipMenuThemesReplacement;

    /// <summary>
    /// Menu Theme Data for menuThemes in Menu Themes.
    /// Contains the dated theme and background choices and the menu themes/splashes
    /// </summary>
    [Serializable]
    public partial class MenuThemeData
    {
        public ChosenMenuTheme[] firstChosenThemes;

        public ChosenMenuTheme[] firstChosenBackgrounds;
        
        public MenuTheme[] mainMenuSplashes;
        
        public MenuTheme[] mainMenuThemes;

        public MenuThemeData() { }
        /// <summary>
        /// Copies the array references, not their elements, so both instances share the same theme
        /// and choice entries.
        /// </summary>
        public MenuThemeData(MenuThemeData data)
        {
            mainMenuSplashes = data.mainMenuSplashes;
            mainMenuThemes = data.mainMenuThemes;
            firstChosenThemes = data.firstChosenThemes;
            firstChosenBackgrounds = data.firstChosenBackgrounds;
        }

        public MenuTheme[] GetMenuThemes() => mainMenuThemes;

        public MenuTheme[] GetMenuSplashes() => mainMenuSplashes;

        /// <summary>
        /// Returns the first chosen theme that is validated
        /// </summary>
        /// <returns></returns>
        public string GetFirstChosenTheme()
        {
            // Array order is the priority: the first entry whose date window is valid wins, so
            // overlapping windows resolve to the earlier entry.
            for (var i = 0; i < firstChosenThemes.Length; i++)
            {
                var chosenFirstTheme = firstChosenThemes[i];
                if (!chosenFirstTheme.IsDateValid())
                    continue;

                return chosenFirstTheme.themeName;
            }

            // An empty string means no dated theme applies right now; callers must treat it as "no
            // choice".
            return string.Empty;
        }

        /// <summary>
        /// Returns the first chosen background that is validated
        /// </summary>
        /// <returns></returns>
        public string GetFirstChosenBackground()
        {
            // Same first-valid-wins rule as the themes, applied to the separate background list.
            for (var i = 0; i < firstChosenBackgrounds.Length; i++)
            {
                var chosenFirstBackground = firstChosenBackgrounds[i];
                if (!chosenFirstBackground.IsDateValid())
                    continue;

                return chosenFirstBackground.themeName;
            }

            return string.Empty;
        }

        public string GetMenuSplashBySceneName(string name)
        {
            // A null or empty scene name is answered with an empty string before the splash list
            // is searched.
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            
            var splashAsMenuTheme = GetMenuSplashes();
            foreach (var newTheme in splashAsMenuTheme)
            {
                // Only splashes flagged to stay off the menu scene are matched by scene name;
                // other splashes are never returned here.
                if (!newTheme.dontShowOnMenuScene)
                    continue;
                
                if (newTheme.sceneName != name)
                    continue;
                
                return newTheme.themeName;
            }

            return string.Empty;
        }

        public void LoadMenuSplashFromScene(string scene, Action<Sprite> completed)
        {
            // The scene name is the asset group and "Background" the asset name; the callback
            // receives null on a missing asset.
            AssetBundlesHandler.Instance.QueryAsset(scene, "Background", asset =>
            {
                if (asset == null)
                {
                    completed(null);
                    return;
                }
                var data = asset.data;
                // The first data entry is cast directly to Texture2D, so a non-texture object
                // there throws instead of reaching the null check.
                var loadScene = (Texture2D)data[0];
                if (loadScene == null)
                {
                    completed(null);
                    return;
                }
                // The pivot sits at the centre with 100 pixels per unit, so a 1024x512 texture
                // gives a sprite 10.24 by 5.12 units.
                var sprite = Sprite.Create(loadScene, new Rect(0f, 0f, loadScene.width, loadScene.height),
                    new Vector2(0.5f, 0.5f), 100);;
                completed(sprite);
            }, true);
        }
    }
    
    /// <summary>
    /// This class is used for the first chosen theme and background, it'll always get the first one that is valid of date.
    /// </summary>
    [Serializable]
    public class ChosenMenuTheme
    {
        public string themeName;

        public long startDate;

        public long endDate;

        /// <summary>
        /// Validity of the start and end stamps is decided entirely by the shared date helper.
        /// </summary>
        public bool IsDateValid() => TutorialsHelper.Instance.IsDateValid(startDate,endDate);
    }
    
    /// <summary>
    /// Theme Data for a menu splash or menu theme, optionally limited to a list of dates.
    /// </summary>
    [Serializable]
    public partial class MenuTheme
    {
        public string themeName;
        
        public string themeNameTranslationKey;

        public MenuThemeType themeType;
        
        public string sceneName;
        
        public string menuSplash;
        
        public bool dontShowOnMenuScene;

        public string menuTheme;
        
        public string menuThemeLeadIn;

        public List<MenuThemeDate> availableDates;
        
        /// <summary>
        /// Returns if a menu is valid to show or not based on the first avaliable date
        /// </summary>
        /// <returns>True if active to show</returns>
        public bool CanShow()
        {
            // With no date list the theme is always shown, with no check that it names any theme,
            // splash or lead in.
            if (availableDates == null || availableDates.Count == 0)
                return true;

            foreach (var chosenFirstTheme in availableDates)
            {
                if (!chosenFirstTheme.IsDateValid())
                    continue;

                // Only the first valid date decides; a matching window still hides the theme when
                // the base theme, splash and lead in are all empty.
                return !string.IsNullOrEmpty(menuTheme) || !string.IsNullOrEmpty(menuSplash) || !string.IsNullOrEmpty(menuThemeLeadIn);
            }

            return false;
        }

        /// <summary>
        /// Returns the menu theme lead in that's the first available date
        /// </summary>
        public string GetMenuThemeLeadIn()
        {
            // An empty base lead in is returned as it is, so a date override alone never supplies
            // a lead in; with no date list the base lead in is returned.
            if (string.IsNullOrEmpty(menuThemeLeadIn) || availableDates == null || availableDates.Count == 0)
                return menuThemeLeadIn;
            
            foreach (var chosenFirstTheme in availableDates)
            {
                if (!chosenFirstTheme.IsDateValid())
                    continue;
                
                // A date override wins over the base value only when it is not empty.
                return string.IsNullOrEmpty(chosenFirstTheme.menuThemeLeadIn)
                    ? menuThemeLeadIn
                    : chosenFirstTheme.menuThemeLeadIn;
            }

            // A set base value with no valid date gives an empty string rather than falling back
            // to the base value.
            return string.Empty;
        }
        
        /// <summary>
        /// Returns the menu theme that's the first available date
        /// </summary>
        public string GetMenuTheme()
        {
            // Same rule as the lead in: the base theme must be set before any date override is
            // looked at.
            if (string.IsNullOrEmpty(menuTheme) || availableDates == null || availableDates.Count == 0)
                return menuTheme;
            
            foreach (var chosenFirstTheme in availableDates)
            {
                if (!chosenFirstTheme.IsDateValid())
                    continue;
                
                return string.IsNullOrEmpty(chosenFirstTheme.menuTheme)
                    ? menuTheme
                    : chosenFirstTheme.menuTheme;
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Returns the menu splash that's the first available date, menu splash doesn't have leadins
        /// </summary>
        public string GetMenuSplash()
        {
            // Same rule again for the splash; with no date list the base splash is returned.
            if (string.IsNullOrEmpty(menuSplash) || availableDates == null || availableDates.Count == 0)
                return menuSplash;
            
            foreach (var chosenFirstTheme in availableDates)
            {
                if (!chosenFirstTheme.IsDateValid())
                    continue;
                
                return string.IsNullOrEmpty(chosenFirstTheme.menuSplash)
                    ? menuSplash
                    : chosenFirstTheme.menuSplash;
            }

            return string.Empty;
        }
        
        public enum MenuThemeType
        {
            Audio = 0,
            Image = 1,
        } 
    }

    /// <summary>
    /// MenuThemeDate, a date window with optional overrides for the menu theme, lead in and splash.
    /// </summary>
    [Serializable]
    public class MenuThemeDate
    {
        [Header("Overridables")]
        public string menuTheme;
        
        public string menuThemeLeadIn;
        
        public string menuSplash;

        [Header("Dates")]
        public long startDate;

        public long endDate;
        
        public bool IsDateValid() => TutorialsHelper.Instance.IsDateValid(startDate,endDate);
    }
}
