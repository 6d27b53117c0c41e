using System;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Objects;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The serialized values of the first scene that the start-up reads, in one place: what the scene file
    /// would hold for the main manager.
    /// </summary>
    public static class StartSettings
    {
        /// <summary>This build's version: the main manager's, and the one the game's backend serves as current.</summary>
        public const string Version = "1.0.0";

        public static void Apply(MainManager main)
        {
            main.cachedGameId = MainManager.GameId;
            main.Version = new GGDVersion { Version = Version, VersionHotFix = Version };
            // No debug mode, no leak detection, no region ping logging.
            main.debugSettings = ScriptableObject.CreateInstance<DebugSettingsSetup>();
            main.Languages = new List<Language> { new Language { id = nameof(ELanguages.EnglishAmerican), abbreviation = "en", languageName = "English" } };
            main.AdditionalFilterLanguages = new List<Language>();
            main.photonRegionsLookup = new List<KeyValuePair<string, PhotonRegionLookup>>();
            // The search filters list the maps and the modes by their value.
            main.mapNameLookup = Enumerable.Range(0, (int)EMap.COUNT).Select(map => ((EMap)map).ToString()).ToList();
            main.gamemodeNameLookup = Enum.GetValues<EGameMode>().Where(mode => mode < EGameMode.MAIN_MENU_HALLWAY).Select(mode => mode.ToString()).ToList();
        }
    }
}
