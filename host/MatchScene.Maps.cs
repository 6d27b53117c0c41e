using System;
using System.Linq;
using Managers.GameManagers;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>
        /// The manager class of a map: the MapManager named after it (GooseChapel: GooseChapelManager), as the game
        /// finds a mode's manager by its name. A map with no such class (Custom, Airship, Outback, Cabin, Moon) has no
        /// game scene to build.
        /// </summary>
        public static Type MapManagerOf(EMap map) =>
            Subclass(typeof(MapManager), map + "Manager")
            ?? throw new InvalidOperationException($"{Extensions.MapToScene(map)}: the map {map} has no manager ({map}Manager), so its game scene can't be built");

        /// <summary>
        /// The room's mode's manager (the GameModeManager named after the mode, GameModeManager.GetGameMode's rule)
        /// with the mode's UI (its timer and counter; the sandbox's own UI); none for a mode with no manager.
        /// </summary>
        static GameModeManager BuildGameMode(EGameMode mode)
        {
            Type type = Subclass(typeof(GameModeManager), mode + "Manager");
            if (type == null) return null;
            GameObject root = Root("Game Mode");
            var manager = (GameModeManager)root.AddComponent(type);
            Type ui = Subclass(typeof(GameModeUI), nameof(GameModeUI) + "_" + mode) ?? typeof(GameModeUI);
            Parts((GameModeUI)Canvas(root, "Game Mode Canvas").AddComponent(ui));
            return manager;
        }

        static Type Subclass(Type baseType, string name) =>
            baseType.Assembly.GetTypes().FirstOrDefault(type => type.Name == name && type.IsSubclassOf(baseType) && !type.IsAbstract);
    }
}
