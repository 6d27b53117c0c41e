using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem;

namespace Host
{
    /// <summary>
    /// The menu panels' values: the input manager's actions asset (what the game's PlayerControls asset holds): one map
    /// a mapping (Menus, GameControls, TaskPanel, Touchscreen, named as InputManager.EInputMapping) with an action a
    /// member of its EInputAction enum, the extra actions that the game's code finds by name, and the UI map; the
    /// keyboard-and-mouse and gamepad schemes.
    /// </summary>
    public static partial class StartSettings
    {
        /// <summary>The default bindings, by map and action (an action not listed has none): "|" separates paths.</summary>
        static readonly Dictionary<string, Dictionary<string, string>> inputBindings = new()
        {
            ["Menus"] = new()
            {
                ["MainNews"] = "<Gamepad>/rightShoulder", ["MainFriends"] = "<Gamepad>/leftShoulder", ["MainDailyRewards"] = "<Gamepad>/buttonNorth",
                ["MainLanguage"] = "<Gamepad>/leftStickPress", ["MainSettings"] = "<Gamepad>/start|<Keyboard>/escape",
                ["StartGameBanner1"] = "<Gamepad>/leftTrigger", ["StartGameEventBanner"] = "<Gamepad>/rightTrigger", ["StartGameDiscord"] = "<Gamepad>/select",
                ["StartGameHideCode"] = "<Gamepad>/buttonNorth", ["CustomizationPaintBrush"] = "<Gamepad>/buttonWest",
                ["CustomizationSelectBuyButtons"] = "<Gamepad>/buttonNorth", ["CustomizationFavourite"] = "<Gamepad>/rightStickPress",
                ["CustomizationPetInfo"] = "<Gamepad>/leftStickPress", ["CustomizationClawPrizes"] = "<Gamepad>/buttonWest",
                ["CustomizationClawPullFirstButton"] = "<Gamepad>/leftTrigger", ["CustomizationClawPullSecondButton"] = "<Gamepad>/rightTrigger",
                ["BattlePassInfo"] = "<Gamepad>/select", ["BattlePassRefresh"] = "<Gamepad>/rightStickPress", ["BattlePassActivatePass"] = "<Gamepad>/buttonWest",
                ["BattlePassPurchasePass"] = "<Gamepad>/buttonNorth", ["FriendsShow"] = "<Gamepad>/buttonWest", ["FriendsAdd"] = "<Gamepad>/buttonNorth",
                ["UserStatus"] = "<Gamepad>/select", ["ClosePanel"] = "<Gamepad>/buttonEast", ["GiftingRefresh"] = "<Gamepad>/rightStickPress",
                ["GiftingSendGift"] = "<Gamepad>/start",
                // The client settings' tabs, before and after the selected one.
                ["ClientSettingsTabUp"] = "<Gamepad>/leftShoulder|<Keyboard>/pageUp", ["ClientSettingsTabDown"] = "<Gamepad>/rightShoulder|<Keyboard>/pageDown",
            },
            ["GameControls"] = new()
            {
                ["Use"] = "<Keyboard>/e|<Gamepad>/buttonSouth", ["Primary"] = "<Keyboard>/q|<Gamepad>/buttonWest", ["Secondary"] = "<Keyboard>/r|<Gamepad>/buttonNorth",
                ["Tertiary"] = "<Keyboard>/f", ["Fart"] = "<Keyboard>/x", ["Map"] = "<Keyboard>/m|<Gamepad>/select", ["Settings"] = "<Keyboard>/escape|<Gamepad>/start",
                ["Tasks"] = "<Keyboard>/tab", ["Chat"] = "<Keyboard>/t", ["Help"] = "<Keyboard>/h", ["Mute"] = "<Keyboard>/v", ["Deafen"] = "<Keyboard>/b",
                ["Ptt"] = "<Keyboard>/c", ["Report"] = "<Keyboard>/r|<Gamepad>/buttonNorth", ["Friends"] = "<Keyboard>/o", ["Movement"] = "2DVector|<Gamepad>/leftStick",
                ["MoveUp"] = "<Keyboard>/w", ["MoveDown"] = "<Keyboard>/s", ["MoveLeft"] = "<Keyboard>/a", ["MoveRight"] = "<Keyboard>/d",
                ["Leave"] = "<Keyboard>/l", ["ZoomOut"] = "<Keyboard>/minus", ["ZoomIn"] = "<Keyboard>/equals", ["UI_MoveDir"] = "<Gamepad>/leftStick",
                ["KB_UI_MoveUp"] = "<Keyboard>/upArrow", ["KB_UI_MoveDown"] = "<Keyboard>/downArrow", ["KB_UI_MoveLeft"] = "<Keyboard>/leftArrow",
                ["KB_UI_MoveRight"] = "<Keyboard>/rightArrow",
                ["ControllerBoostAlternate"] = "<Gamepad>/rightTrigger", ["ControllerHonkAlternate"] = "<Gamepad>/buttonNorth",
                ["ControllerSlapAlternate"] = "<Gamepad>/buttonWest", ["ControllerFlapAlternate"] = "<Gamepad>/buttonSouth",
                // The abilities' keys (PlayerAction).
                ["UseAbility_1"] = "<Keyboard>/q|<Gamepad>/buttonWest", ["UseAbility_2"] = "<Keyboard>/r|<Gamepad>/buttonNorth",
            },
            ["TaskPanel"] = new()
            {
                ["Use"] = "<Keyboard>/e|<Gamepad>/buttonSouth", ["ButtonNorth"] = "<Gamepad>/buttonNorth", ["ButtonWest"] = "<Gamepad>/buttonWest",
                ["Movement"] = "2DVector|<Gamepad>/leftStick", ["LStick"] = "<Gamepad>/leftStick", ["RStick"] = "<Gamepad>/rightStick", ["Dpad"] = "<Gamepad>/dpad",
                ["LTrigger"] = "<Gamepad>/leftTrigger", ["RTrigger"] = "<Gamepad>/rightTrigger", ["LShoulder"] = "<Gamepad>/leftShoulder",
                ["RShoulder"] = "<Gamepad>/rightShoulder", ["Primary"] = "<Mouse>/leftButton|<Gamepad>/buttonSouth", ["Close"] = "<Keyboard>/escape|<Gamepad>/buttonEast",
            },
            ["Touchscreen"] = new() { ["Touch0"] = "<Touchscreen>/touch0/press", ["Touch1"] = "<Touchscreen>/touch1/press" },
            ["UI"] = new()
            {
                ["Navigate"] = "2DVector|<Gamepad>/leftStick|<Gamepad>/dpad", ["Submit"] = "<Keyboard>/enter|<Gamepad>/buttonSouth",
                ["Cancel"] = "<Keyboard>/escape|<Gamepad>/buttonEast", ["Click"] = "<Mouse>/leftButton", ["Point"] = "<Mouse>/position",
            },
        };

        /// <summary>The actions that read a value (a stick, a position); the others are buttons.</summary>
        static readonly string[] valueActions = { "Movement", "UI_MoveDir", "LStick", "RStick", "Dpad", "Navigate", "Point" };

        /// <summary>The input manager's actions asset, in the Input System's JSON form.</summary>
        public static InputActionAsset InputActions()
        {
            var actionNames = new Dictionary<string, IEnumerable<string>>
            {
                ["Menus"] = Names<InputManager.EInputAction_Menus>(),
                ["GameControls"] = Names<InputManager.EInputAction_GameControls>(),
                ["TaskPanel"] = Names<InputManager.EInputAction_TaskPanel>(),
                ["Touchscreen"] = Names<InputManager.EInputAction_Touch>(),
                ["UI"] = Enumerable.Empty<string>(),
            };
            var maps = new JArray();
            foreach (var (map, names) in actionNames)
            {
                var bindings = inputBindings[map];
                var actions = new JArray();
                var paths = new JArray();
                foreach (string action in names.Concat(bindings.Keys).Distinct())
                {
                    actions.Add(new JObject { ["name"] = action, ["type"] = valueActions.Contains(action) ? "Value" : "Button" });
                    if (!bindings.TryGetValue(action, out string list)) continue;
                    foreach (string path in list.Split('|'))
                    {
                        if (path != "2DVector")
                        {
                            paths.Add(new JObject { ["path"] = path, ["action"] = action, ["groups"] = path.StartsWith("<Gamepad>") ? "Gamepad" : "Keyboard&Mouse" });
                            continue;
                        }
                        // WASD and the arrows as a 2D vector.
                        paths.Add(new JObject { ["name"] = "WASD", ["path"] = "2DVector", ["action"] = action, ["isComposite"] = true });
                        foreach (var (part, keys) in new[] { ("up", "w|upArrow"), ("down", "s|downArrow"), ("left", "a|leftArrow"), ("right", "d|rightArrow") })
                            foreach (string key in keys.Split('|'))
                                paths.Add(new JObject { ["name"] = part, ["path"] = "<Keyboard>/" + key, ["action"] = action, ["groups"] = "Keyboard&Mouse", ["isPartOfComposite"] = true });
                    }
                }
                maps.Add(new JObject { ["name"] = map, ["actions"] = actions, ["bindings"] = paths });
            }
            var schemes = new JArray
            {
                new JObject { ["name"] = "Keyboard&Mouse", ["devices"] = new JArray { new JObject { ["devicePath"] = "<Keyboard>" }, new JObject { ["devicePath"] = "<Mouse>" } } },
                new JObject { ["name"] = "Gamepad", ["devices"] = new JArray { new JObject { ["devicePath"] = "<Gamepad>" } } },
            };
            return InputActionAsset.FromJson(new JObject { ["name"] = "PlayerControls", ["maps"] = maps, ["controlSchemes"] = schemes }.ToString());
        }

        static IEnumerable<string> Names<T>() where T : struct, Enum => Enum.GetValues<T>().Where(value => Convert.ToInt32(value) >= 0).Select(value => value.ToString());

        /// <summary>
        /// The customization panel's tabs (id: its sub-tabs' categories, the first shown first): the wardrobe's and the
        /// shop's, whose gacha sub-tab holds the gacha machine.
        /// </summary>
        public static readonly (string id, string[] subTabs)[] CustomizationTabs =
        {
            ("customize", new[] { "Hats", "Clothes" }),
            ("shop", new[] { "gacha" }),
        };

        /// <summary>The panels' buttons, by name: a rectangle's centre and size on a 1920 x 1080 screen, clear of screen 0's column.</summary>
        public static readonly Dictionary<string, UnityEngine.Rect> PanelButtons = new()
        {
            ["customize"] = new UnityEngine.Rect(1200, 900, 200, 80),
            ["shop"] = new UnityEngine.Rect(1450, 900, 200, 80),
            ["Back"] = new UnityEngine.Rect(1700, 100, 200, 80),
            ["Gacha Machine"] = new UnityEngine.Rect(1200, 540, 300, 300),
        };

        /// <summary>The settings buttons' colour library (normal, hover, border, selected, shadow...): plain white and greys.</summary>
        public static UnityEngine.Color[] ButtonColors => new[]
        {
            UnityEngine.Color.white, UnityEngine.Color.white, UnityEngine.Color.grey, UnityEngine.Color.white,
            UnityEngine.Color.black, UnityEngine.Color.grey, UnityEngine.Color.white, UnityEngine.Color.white,
        };

        /// <summary>A settings dropdown's options (the fewest the game's lists index: the mic's three frame durations).</summary>
        public static readonly string[] DropdownOptions = { "Low", "Medium", "High" };

        /// <summary>The settings dropdowns whose code indexes a longer list of values (the panel's field holding it): one option a value.</summary>
        public static readonly Dictionary<string, string> DropdownValues = new() { ["micBitRateDropdown"] = "micBitrateValues" };

        /// <summary>The gacha machine of the shop's gacha sub-tab: it needs its licence, which the licence service refuses.</summary>
        public static Assets.Scripts.Objects.GachaMachine GachaMachine() => new()
        {
            machineId = "classic-machine",
            machineName = "Classic machine",
            licenseId = "classic-machine",
            currentLootTable = new List<Assets.Scripts.Objects.GachaPossiblePrize>(),
        };

        /// <summary>The input manager's values: the menus' mapping first, keyboard and mouse until a gamepad is used.</summary>
        public static void Apply(InputManager input)
        {
            SceneBuilder.Set(input, "defaultMapping", InputManager.EInputMapping.Menus);
            SceneBuilder.Set(input, "defaultInputScheme", InputManager.EInputScheme.Keyboard_Mouse);
            input.persistent = true;
        }
    }
}
