using Handlers.GameHandlers;
using UnityEngine;
using Utilities;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The mode's setup asset (its in-game infos), for the modes that read one; null for the others.</summary>
        public static GameModeSetup Setup(EGameMode mode)
        {
            GameModeSetup setup = mode switch
            {
                EGameMode.HootAndSeek => ScriptableObject.CreateInstance<GameModeSetup_HNS>(),
                EGameMode.TrickOrTreat => ScriptableObject.CreateInstance<GameModeSetup_ToT>(),
                EGameMode.Sandbox => ScriptableObject.CreateInstance<GameModeSetup_Sandbox>(),
                EGameMode.TastesLikeChicken => ScriptableObject.CreateInstance<GameModeSetup_TLC>(),
                _ => null
            };
            if (setup is GameModeSetup_HNS hns)
                hns.detectionCircleFadeoutCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
            if (setup is GameModeSetup_Sandbox sandbox)
                sandbox.RoomName = "Sandbox";
            return setup;
        }

        /// <summary>
        /// The players' settings menu's buttons, in their order: those the menu names by index (1 swap, 2 steering,
        /// 3 teleport, 6 removal) and, between them, the role, the cosmetics and the life state.
        /// </summary>
        public static UnityEngine.Events.UnityAction[] SandboxPlayerSettingsActions(SandboxPlayerSettingsMenu menu) => new UnityEngine.Events.UnityAction[]
        {
            menu.ChangeRole, menu.SwapToEntity, menu.StartMovementControl, menu.TeleportAllEntitiesToMe,
            menu.ChangeCosmetics, menu.SwitchEntityLifeState, menu.RemoveEntity
        };

        /// <summary>The sandbox's settings panel's rows of buttons, by field, with their counts: its five general buttons and its two factions.</summary>
        public static readonly (string field, int count)[] SandboxPanelButtons = { ("generalButtons", 5), ("roleFactionButtons", 2) };

        /// <summary>The timed modes' timers: a game of Dine and Dash or Trick or Treat lasts five minutes from its start.</summary>
        public static void Apply(Managers.GameManagers.GameModeManager mode)
        {
            if (mode is Managers.GameManagers.DineAndDashManager dine)
            {
                dine.GameModeTimer = 300f;
                dine.startGameModeTimer = true;
            }
            if (mode is Managers.GameManagers.TrickOrTreatManager tot)
            {
                tot.GameModeTimer = 300f;
                tot.startGameModeTimer = true;
            }
        }

        /// <summary>The game's mode data: the room's mode with its setup.</summary>
        public static GameModesData GameModes(EGameMode mode, GameModeSetup setup)
        {
            var modes = ScriptableObject.CreateInstance<GameModesData>();
            modes.modesMenu = new SerializableDictionary<EGameMode, GameModeData> { [mode] = new GameModeData { inGameInfos = setup } };
            return modes;
        }
    }
}
