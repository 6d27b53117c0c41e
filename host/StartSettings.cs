using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using Managers.GameManagers;
using Objects;
using Objects.UI;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The serialized values of the scenes, in one place: what the scene files would hold for the main manager (the
    /// first scene) and for the match (a map's game scene).
    /// </summary>
    public static partial class StartSettings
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
            // The modes quick play offers (StartSettings.Host).
            main.QuickPlayData = QuickPlayData();
            // The main manager (with the managers it holds) lives on across the scenes.
            main.persistent = true;
        }

        /// <summary>
        /// The game scene's values: the match's timings, in seconds (the lobby's countdown, the meeting's discussion and
        /// vote, the result shown, the winners shown), and the emergency button's: its cooldown a round, and it may be
        /// called (the map has no phone handler to decide it).
        /// </summary>
        public static void Apply(GameManager game, EmergencyPanelHandler emergency)
        {
            game.startGameDelay = 2f;
            game.discussionTime = 5f;
            game.votingTime = 30f;
            game.proceedingTime = 3f;
            game.gameEndTime = 3f;
            emergency.emergencyTime = 20f;
            emergency.executeCondition = true;
        }

        /// <summary>The map's task, in its room: the player in the first slot (A) is to do it.</summary>
        public static void Apply(GameTask task, MapRoom room)
        {
            task.taskId = "1";
            task.taskDisplayName = "Ring the bell";
            task.originalRoom = room;
            task.assignedRoomId = room.roomEnum;
            task.taskPlayerId = "A";
        }
    }
}
