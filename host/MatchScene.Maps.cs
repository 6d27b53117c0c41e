using System;
using System.Collections;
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
                sandbox.sandboxSettingHandler = SandboxSettingsPanel(canvas);
                sandbox.sandboxPlayerSettingsMenu = Parts(Child<SandboxPlayerSettingsMenu>(canvas, "Player Settings"));
                Wire(sandbox.sandboxPlayerSettingsMenu, "allButtons", StartSettings.SandboxPlayerSettingsActions(sandbox.sandboxPlayerSettingsMenu));
                var sandboxUI = (GameModeUI_Sandbox)modeUI;
                Wire(sandboxUI, "toggleGhostVisibilityButton", sandboxUI.ToggleGhostVisibility);
                Wire(sandboxUI, "spawnDummyButton", sandboxUI.SpawnDummyGoose);
                Wire(sandboxUI, "swapToEntityButton", sandboxUI.SwapToNextEntity);
                sandbox.sandboxPlayerSettingsControllerBind = Child<CanvasGroup>(canvas, "Player Settings Bind");
            }
            BuildModeParts(manager, canvas);
            Parts(manager);
            StartSettings.Apply(manager);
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

        /// <summary>
        /// The sandbox's settings panel, awake from the scene's load (its window closed), so an opening in the lobby finds
        /// it set up: its engine parts, and each of the game's own components it names (its buttons, in the counts the
        /// panel reads, checkboxes, cosmetics and filter panels) on a child with its own parts; its buttons take the menu's
        /// colours.
        /// </summary>
        static SandboxSettingHandler SandboxSettingsPanel(GameObject canvas)
        {
            SandboxSettingHandler panel = Child<SandboxSettingHandler>(canvas, "Sandbox Settings");
            foreach ((string field, int count) in StartSettings.SandboxPanelButtons)
            {
                FieldInfo info = typeof(SandboxSettingHandler).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                var buttons = new ModularUIButtonHandler[count];
                for (int i = 0; i < count; i++) buttons[i] = GameParts(Child<ModularUIButtonHandler>(panel.gameObject, $"{field} {i}"));
                info.SetValue(panel, buttons);
            }
            GameParts(panel);
            foreach (ModularUIButtonHandler button in panel.GetComponentsInChildren<ModularUIButtonHandler>(true))
                button.colorLibrary = StartSettings.ButtonColors;
            return panel;
        }

        /// <summary>
        /// A component's engine parts (Parts), its empty tables, and each of the game's own components it serializes (public
        /// or [SerializeField]; a runtime field stays unset) on a child with its own parts, two levels down (the settings
        /// panel reads a gamepad while it has a navigation helper: none here, with no gamepad).
        /// </summary>
        static T GameParts<T>(T component, int depth = 2) where T : Component
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type kind = field.FieldType;
                    if (field.GetValue(component) is object value && !(value is UnityEngine.Object o && !o)) continue;
                    if (typeof(IDictionary).IsAssignableFrom(kind) && kind.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(component, Activator.CreateInstance(kind));
                    else if (depth > 0 && typeof(MonoBehaviour).IsAssignableFrom(kind) && !kind.IsAbstract && kind.Assembly == typeof(MapManager).Assembly
                        && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized
                        && !(kind == typeof(GamepadNavHelper) && component is SandboxSettingHandler))
                        field.SetValue(component, GameParts((Component)Child(component.gameObject, field.Name).AddComponent(kind), depth - 1));
                }
            return Parts(component);
        }

        static Type Subclass(Type baseType, string name) =>
            baseType.Assembly.GetTypes().FirstOrDefault(type => type.Name == name && type.IsSubclassOf(baseType) && !type.IsAbstract);
    }
}
