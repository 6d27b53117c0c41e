/*
 * Per-map settings: the game mode handlers, a sabotage combination count, the settings excluded on
 * this map, and whether the map has vents.
 */
using System;
using System.Collections.Generic;
using Handlers;
using Handlers.SettingsHandler;

namespace Objects
{
    [Serializable]
    public partial class MapSettings
    {
        public GameModeHandler[] gameModeHandlers;
        public int sabotageCombinations;
        public List<SettingObjectHandler> excludedSettings;
        public bool doesContainVents;
    }
}
