using System;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.PrefabAttachedHandlers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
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
        /// with the mode's UI (its timer and counter; the sandbox's own UI), its setup in the game's mode data and the
        /// scene parts it reads (StartSettings); none for a mode with no manager.
        /// </summary>
        static GameModeManager BuildGameMode(GameManager game, EGameMode mode)
        {
            Type type = Subclass(typeof(GameModeManager), mode + "Manager");
            if (type == null) return null;
            GameObject root = Root("Game Mode");
            var manager = (GameModeManager)root.AddComponent(type);
            GameObject canvas = Canvas(root, "Game Mode Canvas");
            Type ui = Subclass(typeof(GameModeUI), nameof(GameModeUI) + "_" + mode) ?? typeof(GameModeUI);
            Parts((GameModeUI)canvas.AddComponent(ui));
            GameModeSetup setup = StartSettings.Setup(mode);
            game.gamemodesData = StartSettings.GameModes(mode, setup);
            if (manager is HootAndSeekManager)
            {
                // The sniper's crosshairs are laid out on the shooting canvas; the minimap shows the spotters' circles.
                Canvas(root, "Shooting Canvas").AddComponent<LayoutShootingCanvas>();
                UIMapHandler miniMap = Parts(Child<UIMapHandler>(canvas, "Mini Map"));
                miniMap.gameObject.SetActive(false);
                Set(manager, "UIMiniMap", miniMap);
                var assets = new GameObject("Prefabs");
                assets.SetActive(false);
                assets.transform.SetParent(root.transform, false);
                ((HootAndSeekManager)manager).crosshairPlaceholder = Placeholder(assets, "Crosshair");
                ((HootAndSeekManager)manager).doubleCrosshairPlaceholder = Placeholder(assets, "Double Crosshair");
                ((GameModeSetup_HNS)setup).miniMapCirclePrefab = Child<Image>(assets, "Circle").gameObject;
            }
            Parts(manager);
            return manager;
        }

        /// <summary>A UI object laid out by its rect (a prefab's placeholder, missing art).</summary>
        static GameObject Placeholder(GameObject parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static Type Subclass(Type baseType, string name) =>
            baseType.Assembly.GetTypes().FirstOrDefault(type => type.Name == name && type.IsSubclassOf(baseType) && !type.IsAbstract);
    }
}
