using System;
using System.Linq;
using System.Reflection;
using Handlers.GameHandlers;
using Handlers.PrefabAttachedHandlers;
using Handlers.Sandbox;
using Managers;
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
            GameModeUI modeUI = Parts((GameModeUI)canvas.AddComponent(ui));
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
            if (manager is SandboxManager)
            {
                // The sandbox hides the HUD, shows its possession context, its settings panel and the players' settings menu.
                HudUI hud = Child<HudUI>(canvas, "HUD");
                hud.HudGroup = Child<HudGroup>(hud.gameObject, "HUD Group");
                hud.UIMicrophoneImage = Child<MicrophoneImage>(hud.gameObject, "Microphone");
                Parts(Child<PossessContextUI>(canvas, "Possess Context"));
                var sandbox = (GameModeSetup_Sandbox)setup;
                sandbox.sandboxSettingHandler = Parts(Child<SandboxSettingHandler>(canvas, "Sandbox Settings"));
                sandbox.sandboxSettingHandler.gameObject.SetActive(false);
                sandbox.sandboxPlayerSettingsMenu = Parts(Child<SandboxPlayerSettingsMenu>(canvas, "Player Settings"));
                Wire(sandbox.sandboxPlayerSettingsMenu, "allButtons", StartSettings.SandboxPlayerSettingsActions(sandbox.sandboxPlayerSettingsMenu));
                var sandboxUI = (GameModeUI_Sandbox)modeUI;
                Wire(sandboxUI, "toggleGhostVisibilityButton", sandboxUI.ToggleGhostVisibility);
                Wire(sandboxUI, "spawnDummyButton", sandboxUI.SpawnDummyGoose);
                Wire(sandboxUI, "swapToEntityButton", sandboxUI.SwapToNextEntity);
                sandbox.sandboxPlayerSettingsControllerBind = Child<CanvasGroup>(canvas, "Player Settings Bind");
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

        /// <summary>The component's buttons (one field, or the field's array in order) call the actions when clicked.</summary>
        static void Wire(Component component, string field, params UnityEngine.Events.UnityAction[] actions)
        {
            FieldInfo info = component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (info.FieldType.IsArray)
            {
                var buttons = new Button[actions.Length];
                for (int i = 0; i < actions.Length; i++)
                {
                    buttons[i] = Child<Button>(component.gameObject, $"{field} {i}");
                    buttons[i].onClick.AddListener(actions[i]);
                }
                info.SetValue(component, buttons);
            }
            else ((Button)info.GetValue(component)).onClick.AddListener(actions[0]);
        }

        static Type Subclass(Type baseType, string name) =>
            baseType.Assembly.GetTypes().FirstOrDefault(type => type.Name == name && type.IsSubclassOf(baseType) && !type.IsAbstract);
    }
}
