using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Handlers.CommonHandlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.LobbyHandlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utilities;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The menu's panels that its screens open (the client settings, the customization panel with its tabs and the
    /// gacha machine, the shop with its store), handed to the global panels handler, and the input manager with its
    /// player input.
    /// </summary>
    public static partial class FirstScene
    {
        static partial void BuildMenuPanels(scr_MenuManager menus, MainManager manager)
        {
            // The input manager lives on: it is made once.
            if (!InputManager.HasInstance)
            {
                GameObject inputObject = Root("InputManager");
                PlayerInput playerInput = inputObject.AddComponent<PlayerInput>();
                playerInput.actions = StartSettings.InputActions();
                // The game's controls are the project-wide actions too (the user input manager and push-to-talk read them there).
                InputSystem.actions = playerInput.actions;
                InputManager input = inputObject.AddComponent<InputManager>();
                input.playerInput = playerInput;
                StartSettings.Apply(input);
            }
            // The panels under the global panels and the store they buy through live on with them: made once (the shop's
            // menu is the scene's).
            if (GlobalPanelsHandler.HasInstance)
            {
                ShopMenu();
                return;
            }

            // The panels lie under the global panels, which live across the scenes (a match opens the settings too).
            GlobalPanelsHandler panels = Object.FindObjectsOfType<GlobalPanelsHandler>(true).FirstOrDefault();
            GameObject canvas = MatchScene.Canvas(panels != null ? panels.gameObject : Root("Menu Panels"), "Panels Canvas");
            canvas.GetComponent<Canvas>().sortingOrder = StartSettings.PanelsSortingOrder;
            ClientSettings settings = ClientSettingsPanel(canvas);
            PlayerCustomizationPanelHandler customization = CustomizationPanel(canvas);
            LayOutCustomization(customization);
            if (panels != null)
            {
                panels.ClientSettingsPanel = settings;
                panels.CustomizationPanel = customization;
            }

            // The shop (opened by its menu button) buys through the store.
            Shop.IAPManager store = Root("IAPManager").AddComponent<Shop.IAPManager>();
            store.persistent = true;
            GooseShop.GooseShopHandler shop = MatchScene.Parts(Child<GooseShop.GooseShopHandler>(canvas, "Shop Panel"));
            Set(shop, "iapManager", store);
            shop.gameObject.SetActive(false);
            Set(store, "gooseShop", shop);
            customization.shopPanel = shop;
            BuildShop(shop, customization);
        }

        /// <summary>
        /// The client settings: one tab (its button and content) a settings tab, Sound shown first. The scene holds them
        /// shown, so they wake with it and apply the saved options (ClientSettings.OnEnable); their close animation's end
        /// hides them at once (CloseClientSettings).
        /// </summary>
        static ClientSettings ClientSettingsPanel(GameObject canvas)
        {
            ClientSettings settings = Child<ClientSettings>(canvas, "Client Settings");
            settings.gameObject.SetActive(false);
            var tabs = new List<ClientSettings.ClientSettingsTab>();
            foreach (ClientSettings.EClientSettingsTabs kind in System.Enum.GetValues(typeof(ClientSettings.EClientSettingsTabs)))
            {
                ModularUIButtonHandler button = Child<ModularUIButtonHandler>(settings.gameObject, kind + " Tab");
                button.Id = (int)kind;
                GameObject content = Child(settings.gameObject, kind + " Content");
                content.SetActive(false);
                tabs.Add(new ClientSettings.ClientSettingsTab { tab = kind, tabHandler = button, tabContent = content, scrollRect = new ScrollRect[0] });
            }
            Set(settings, "tabs", tabs.ToArray());
            Prefab(settings, 0);
            foreach (ClientSettings.ClientSettingsTab tab in tabs)
                Prefab(tab.tabHandler, 1);
            LayOutSettings(settings, tabs.ToArray());
            // The buttons' colours, the sliders' gamepad handling, and each dropdown's options (the mic's bit rates and frame durations among them).
            foreach (ModularUIButtonHandler button in settings.GetComponentsInChildren<ModularUIButtonHandler>(true))
                button.colorLibrary = StartSettings.ButtonColors;
            // The sliders (volumes, mic) step with the gamepad's d-pad once selected.
            foreach (Slider slider in settings.GetComponentsInChildren<Slider>(true))
                slider.gameObject.AddComponent<SliderGamepadHandler>();
            foreach (TMPro.TMP_Dropdown dropdown in settings.GetComponentsInChildren<TMPro.TMP_Dropdown>(true))
                if (dropdown.options.Count == 0)
                    dropdown.options = (StartSettings.DropdownValues.TryGetValue(dropdown.name, out string values)
                        ? ((System.Collections.IEnumerable)typeof(ClientSettings).GetField(values, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(settings)).Cast<object>().Select(value => value.ToString())
                        : StartSettings.DropdownOptions).Select(option => new TMPro.TMP_Dropdown.OptionData(option)).ToList();
            settings.SetActivePanel((int)tabs[0].tab);
            settings.gameObject.SetActive(true);
            return settings;
        }

        /// <summary>The client settings, woken with the first scene, are hidden as their close animation's end hides them.</summary>
        static void CloseClientSettings() => Object.FindObjectOfType<ClientSettings>().AnimationEvent_DisablePanel();

        /// <summary>
        /// The customization panel: its tabs (a toggle each) with their sub-tabs (a toggle, a parent and a content
        /// each), its back button, and in the shop's gacha sub-tab the gacha machine, which opens its panel.
        /// </summary>
        static PlayerCustomizationPanelHandler CustomizationPanel(GameObject canvas)
        {
            GameObject panelObject = Child(canvas, "Customization Panel");
            panelObject.SetActive(false);
            panelObject.AddComponent<CanvasGroup>();
            PlayerCustomizationPanelHandler panel = panelObject.AddComponent<PlayerCustomizationPanelHandler>();
            Set(panel, "backButton", MatchScene.Button(panelObject, "Back", StartSettings.PanelButtons["Back"]));
            panel.tabs = new SerializableDictionary<string, CollectablesTabHandler>();
            panel.tabsToggleGroup = panelObject.AddComponent<ToggleGroup>();
            int index = 0;
            foreach (var (id, subTabs) in StartSettings.CustomizationTabs)
            {
                CollectablesTabHandler tab = Child<CollectablesTabHandler>(panelObject, id);
                tab.id = id;
                tab.tabIndex = index++;
                tab.toggle = Toggle(panelObject, id + " Toggle", StartSettings.PanelButtons[id], panel.tabsToggleGroup);
                tab.subTabPanel = Child<RectTransform>(tab.gameObject, "Sub Tabs");
                tab.subTabs = new SerializableDictionary<string, CustomizationTabHandler>();
                for (int sub = 0; sub < subTabs.Length; sub++)
                    tab.subTabs[subTabs[sub]] = SubTab(tab, subTabs[sub], sub);
                tab.subTabPanel.gameObject.SetActive(false);
                panel.tabs[id] = tab;
            }
            GachaMachine(panel.tabs["shop"].GetSubTab("gacha").GetContentContainer().gameObject);
            return panel;
        }

        /// <summary>A tab's sub-tab: its toggle, and its list (hidden until shown) whose content holds the items.</summary>
        static CustomizationTabHandler SubTab(CollectablesTabHandler tab, string name, int index)
        {
            CustomizationTabHandler subTab = Child<CustomizationTabHandler>(tab.subTabPanel.gameObject, name);
            subTab.subIndex = index;
            subTab.categoryName = name;
            subTab.innerTabs = new CustomizationInnerTab[0];
            GameObject parent = Child(subTab.gameObject, "Parent");
            parent.SetActive(false);
            Set(subTab, "toggle", Child<Toggle>(subTab.gameObject, "Toggle"));
            Set(subTab, "toggleGroup", parent.AddComponent<ToggleGroup>());
            Set(subTab, "parent", parent.transform);
            Set(subTab, "content", Child(parent, "Content").transform);
            return subTab;
        }

        /// <summary>The gacha machine: its button opens the machine's panel, through the gacha handler, when the machine may be played.</summary>
        static void GachaMachine(GameObject content)
        {
            Assets.Scripts.Objects.GachaMachine machine = StartSettings.GachaMachine();
            GachaHandler gacha = content.AddComponent<GachaHandler>();
            gacha.machineNames = new[] { machine.machineId };
            gacha.GachaMachineData = new Dictionary<string, Assets.Scripts.Objects.GachaMachine> { [machine.machineId] = machine };
            GameObject sign = Child(content, "Out Of Order");
            sign.SetActive(false);
            gacha.outOfOrderSigns = new Dictionary<string, GameObject> { [machine.machineId] = sign };
            gacha.outOfOrderImages = new GameObject[0];
            MatchScene.Button(content, "Gacha Machine", StartSettings.PanelButtons["Gacha Machine"]).onClick.AddListener(() => gacha.OpenPanel(machine.machineId));
        }

        /// <summary>
        /// The parts a prefab holds (MatchScene.Parts), and each unset part that is one of the game's components, two
        /// levels deep: a child holding it, with its own parts (another of the prefab's own kind excepted: a part points
        /// back to it).
        /// </summary>
        static T Prefab<T>(T component, int depth, System.Type root = null) where T : Component
        {
            root ??= component.GetType();
            MatchScene.Parts(component);
            for (System.Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (depth >= 2 || !field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsNotSerialized) continue;
                    if (!typeof(MonoBehaviour).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract || field.FieldType == root || field.FieldType.Assembly != typeof(MainManager).Assembly) continue;
                    if (field.GetValue(component) is Object set && set) continue;
                    Component part = Child(component.gameObject, field.Name).AddComponent(field.FieldType);
                    field.SetValue(component, part);
                    Prefab(part, depth + 1, root);
                }
            return component;
        }

        /// <summary>A toggle with its image, lying on the screen at the rectangle's centre, in the group.</summary>
        static Toggle Toggle(GameObject parent, string name, Rect place, ToggleGroup group)
        {
            Button button = MatchScene.Button(parent, name, place);
            GameObject go = button.gameObject;
            Object.DestroyImmediate(button);
            Toggle toggle = go.AddComponent<Toggle>();
            toggle.group = group;
            return toggle;
        }
    }
}
