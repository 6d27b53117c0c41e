using System;
using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The hosting screens' serialized values: where their parts lie (centre and size, in pixels), the modes the mode
    /// select screen offers, the maps the map grid shows, and the modes quick play offers.
    /// </summary>
    public static partial class StartSettings
    {
        /// <summary>
        /// Screen 0's Host Game button and quick play's mode tiles (a row at y 180, from x 500, clear of the code panels); the mode select screen's
        /// bubbles (five a row, from (360, 760)); the create-game screen's mode and map (y 760), their buttons (y 600),
        /// Host and Find (y 420) and Find's level note; the map grid's tiles (seven a row, from (240, 760)) with the map's
        /// details under them; each screen's Back (960, 120).
        /// </summary>
        public static readonly Dictionary<string, Rect> HostPlaces = new()
        {
            ["Host Game"] = new Rect(1300, 980, 240, 80),
            ["Quick Play Tile"] = new Rect(500, 180, 160, 80),
            ["Mode Bubble"] = new Rect(360, 760, 260, 160),
            ["Mode Title"] = new Rect(960, 940, 800, 60),
            ["Mode Description"] = new Rect(960, 880, 800, 60),
            ["Mode Name"] = new Rect(660, 760, 400, 80),
            ["Map Name"] = new Rect(1260, 760, 400, 80),
            ["Change Mode"] = new Rect(660, 600, 300, 80),
            ["Change Map"] = new Rect(1260, 600, 300, 80),
            ["Host"] = new Rect(760, 420, 300, 80),
            ["Find"] = new Rect(1160, 420, 300, 80),
            ["Find Level"] = new Rect(1160, 340, 300, 60),
            ["Map Tile"] = new Rect(240, 760, 200, 200),
            ["Map Title"] = new Rect(960, 360, 800, 60),
            ["Back"] = new Rect(960, 120, 300, 80),
        };

        /// <summary>The steps between quick play's tiles, the mode bubbles and the map tiles (x, y), and how many a row.</summary>
        public static readonly (float x, float y, int perRow) QuickPlayTileStep = (180f, 0f, 8), ModeBubbleStep = (300f, -200f, 5), MapTileStep = (240f, -240f, 7);

        /// <summary>The carnival's rollercoaster has four carts (each with its mask).</summary>
        public const int RollercoasterCarts = 4;

        /// <summary>The hosting screens lie over the menu and the login panels, under the popups.</summary>
        public const int HostingSortingOrder = 7;

        /// <summary>
        /// The mode select screen's modes, in their order (each mode's number is its bubble's place): the game's modes;
        /// Knockout, Disruption and Shutdown are hidden (not playable: their bubbles are locked). Each starts on Goose Chapel
        /// with up to 16 players.
        /// </summary>
        public static Dictionary<EGameMode, GameModeData> MenuModes(MapsData.MapBubble defaultMap)
        {
            var modes = new Dictionary<EGameMode, GameModeData>();
            for (EGameMode mode = EGameMode.Classic; mode <= EGameMode.Shutdown; mode++)
                modes[mode] = new GameModeData
                {
                    menuInfos = new GameModesData.ModeBubble
                    {
                        id = (int)mode, name = mode.ToString(), description = $"Play {mode} with the room's settings.", icon = MatchScene.Picture(),
                        isHidden = mode >= EGameMode.Knockout, maxPlayerRange = new MinMaxRangeInt(1, 16), defaultBubble = defaultMap
                    }
                };
            return modes;
        }

        /// <summary>
        /// The map grid's maps: those with a game scene (GooseChapel to Mall), in their order, each with three features (its
        /// own map features, else none) and 16 players recommended.
        /// </summary>
        public static MapsData.MapBubble[] MenuMaps() => Enumerable.Range(0, (int)EMap.Custom).Select(index =>
        {
            var map = (EMap)index;
            string[] features = MapFeatures(map).Select(feature => feature.ToString()).Concat(Enumerable.Repeat("-", 3)).Take(3).ToArray();
            return new MapsData.MapBubble
            {
                mapId = map, name = map.ToString(), description = $"The {map} map.", recommended = 16, smallMapIcon = MatchScene.Picture(),
                canShowInMapSelect = true, features = features.Select(text => new MapsData.MapSelectFeature { featureFallback = text }).ToArray()
            };
        }).ToArray();

        /// <summary>
        /// The quick play list (the main manager's), by mode name: Classic, Draft and Dine and Dash open to all, Hoot and Seek
        /// from level 10, Trick or Treat off (no tile).
        /// </summary>
        public static QuickPlayElements QuickPlayData() => new QuickPlayElements
        {
            QuickPlayEnabled = true,
            QuickPlayGameModeList = new[]
            {
                QuickPlayMode(EGameMode.Classic, 0, 1), QuickPlayMode(EGameMode.Draft, 0, 2), QuickPlayMode(EGameMode.DineAndDash, 0, 2),
                QuickPlayMode(EGameMode.HootAndSeek, 10, 3), QuickPlayMode(EGameMode.TrickOrTreat, 0, 2, false)
            }
        };

        static QPGameMode QuickPlayMode(EGameMode mode, int level, int difficulty, bool enabled = true) => new QPGameMode
        {
            Name = mode.ToString(), Enabled = enabled, LevelRequired = level, Difficulty = difficulty, GameModeIcon = MatchScene.Picture(), AllowedMaps = new List<int>()
        };
    }
}
