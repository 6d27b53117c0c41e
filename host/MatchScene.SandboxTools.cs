using System;
using System.Collections.Generic;
using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.Sandbox;
using Managers.GameManagers;
using Photon.Pun;
using Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The sandbox's tools, as its scene holds them: the HUD's settings and dummy buttons on the screen, the dummy goose
    /// (the AI manager with its prefab) and the PonySpawn waypoint path whose points are the map's nav points, the
    /// sandbox's settings handler, and the settings panel's window (closed until opened) with its roles tab, its close (the panel's animator playing the close) and a page a
    /// category, the role page's grid of role buttons (made from its role button prefab) and its select button.
    /// </summary>
    public static partial class MatchScene
    {
        static void BuildSandboxTools(SandboxManager sandbox, GameObject canvas)
        {
            GameObject root = sandbox.gameObject;
            root.AddComponent<SandboxSandboxSettingsHandler>();
            var sandboxUI = canvas.GetComponent<GameModeUI_Sandbox>();
            Place((Button)GetField(sandboxUI, "spawnDummyButton"), StartSettings.SpawnDummyButton);
            Button settings = Button(canvas, "Sandbox Settings", StartSettings.SandboxSettingsButton);
            settings.onClick.AddListener(sandboxUI.OpenSandboxSettingHandler);
            DummyGoose(root);
            // The scene's special asset group (AssetGroupSpecial.Instance), whose body renderer a respawn shows again.
            Child<AssetGroupSpecial>(root, "Asset Group Special");
            AIWaypointPath ponySpawn = Child<AIWaypointPath>(root, "Pony Spawn");
            ponySpawn.Type = AIWaypointType.PonySpawn;
            for (int i = 0; i < StartSettings.PonySpawnPoints.Length; i++)
            {
                GameObject point = Child(ponySpawn.gameObject, "Nav Point " + i);
                point.tag = "NavPoint";
                point.transform.position = StartSettings.PonySpawnPoints[i];
            }
            SandboxSettingHandler panel = canvas.GetComponentInChildren<SandboxSettingHandler>(true);
            SettingsWindow(panel);
            // The settings button's second call: the panel's animator plays its open state, so an opening within the
            // close's fade stays open.
            settings.onClick.AddListener(() => ((Animator)GetField(panel, "panelAnimator")).Play(SandboxPanelStates.Open));
        }

        /// <summary>The AI manager spawning the dummy geese from their prefab (kept under an inactive holder, as an asset).</summary>
        static void DummyGoose(GameObject root)
        {
            var assets = Child(root, "Prefabs");
            assets.SetActive(false);
            GameObject prefab = Child(assets, "Dummy Goose");
            var dummy = prefab.AddComponent<AIControllerDummy>();
            Set(dummy, "type", EAIEntityType.DUMMY);
            Set(dummy, "photonView", prefab.AddComponent<PhotonView>());
            Set(dummy, "playerSpriteComponentsTable", new SerializableDictionary<PlayableEntity.PlayerSpriteComponents, SpriteRenderer>
                { { PlayableEntity.PlayerSpriteComponents.Body, prefab.AddComponent<SpriteRenderer>() } });
            var nameTag = prefab.AddComponent<Handlers.GameHandlers.PlayerNameTextRefs>();
            Set(nameTag, "nameText", prefab.AddComponent<TextMeshProUGUI>());
            Set(dummy, "playerName", nameTag);
            Set(dummy, "transformView", Child<BetterPhotonTransformView>(prefab, "Transform View"));
            SpawnedPlayerHandler spawned = Child<SpawnedPlayerHandler>(prefab, "Spawned");
            spawned.PlayableEntity = dummy;
            Set(dummy, "spawnedPlayerHandler", spawned);
            object animator = new PlayableEntity.PlayerAnimator();
            Set(animator, "animator", Child<Animator>(prefab, "Animator"));
            Set(dummy, "playerAnimator", animator);
            Rigidbody2D body = prefab.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            Set(dummy, "rigidBody", body);
            dummy.playerCollider = prefab.AddComponent<CapsuleCollider2D>();
            prefab.AddComponent<UIMasterController>();
            Parts(dummy);
            // The name tags' prefab the entities' UI is set up from.
            Child<EntityReferenceDatabaseManager>(root, "Entity References").Database.playerNamePrefab =
                Child<Handlers.GameHandlers.PlayerNameTextRefs>(assets, "Player Name").gameObject;
            var config = ScriptableObject.CreateInstance<AIEntityManagerConfiguration>();
            config.AIControllers = new[] { new AIEntityManagerConfiguration.AIControllerConfig { Name = "dummy", AIType = EAIEntityType.DUMMY, IsDynamic = true, Prefabs = new AIController[] { dummy } } };
            AIEntityManager manager = Child<AIEntityManager>(root, "AI Entities");
            Set(manager, "parentAI", manager.transform);
            Set(manager, "config", config);
            Set(manager, "data", ScriptableObject.CreateInstance<AIEntityManagerMapData>());
        }

        /// <summary>
        /// The panel's window (its settings container, closed until the panel opens) holds a page a category; the role
        /// page holds the role grid and the select button. The role buttons are made from the role button prefab.
        /// </summary>
        static void SettingsWindow(SandboxSettingHandler panel)
        {
            // Its gamepad's navigation helper (read while a gamepad is connected), and the search field's placeholder (its first child).
            Set(panel, "gamepadNavHelper", Parts(Child<GamepadNavHelper>(panel.gameObject, "gamepadNavHelper")));
            Child(((TMP_InputField)GetField(panel, "searchInputField")).gameObject, "Placeholder").AddComponent<RectTransform>();
            // Its scroll views' viewports (masked) and contents: the map's, the role select's, the gamepad's.
            foreach (ScrollRect scroll in new[] { panel.mapScrollRect, (ScrollRect)GetField(panel, "roleSelectScroll"),
                ((GamepadNavHelper)GetField(panel, "gamepadNavHelper")).scrollRect })
            {
                var viewport = new GameObject("Viewport", typeof(RectTransform), typeof(RectMask2D), typeof(Mask));
                viewport.transform.SetParent(scroll.transform, false);
                scroll.viewport = (RectTransform)viewport.transform;
                scroll.content = (RectTransform)Child(viewport, "Content").AddComponent<RectTransform>().transform;
            }
            var window = (GameObject)GetField(panel, "settingsContainer");
            window.SetActive(false);
            Place(window.AddComponent<Image>(), StartSettings.SandboxSettingsWindow);
            var categories = new List<SandboxSettingHandler.SandboxCategoryHandler>();
            foreach (SandboxSettingHandler.ESandboxCategory id in Enum.GetValues(typeof(SandboxSettingHandler.ESandboxCategory)))
                if (id != SandboxSettingHandler.ESandboxCategory.None)
                    categories.Add(new SandboxSettingHandler.SandboxCategoryHandler { id = id, container = Child(window, id + " Page") });
            Set(panel, "categoryHandlers", categories);
            GameObject rolePage = categories.Find(category => category.id == SandboxSettingHandler.ESandboxCategory.Roles).container;
            // The search field in its own holders, as the panel reads them: its bar (which a cosmetics tab shows or hides) in
            // the cosmetics page's search holder (which an opening for a role moves and scales, Cosmetic_ClearSearchInput).
            GameObject searchHolder = Placeholder(categories.Find(category => category.id == SandboxSettingHandler.ESandboxCategory.Cosmetics).container, "Search");
            ((TMP_InputField)GetField(panel, "searchInputField")).transform.SetParent(Placeholder(searchHolder, "Search Bar").transform, false);
            // The cosmetics' tab (StartSettings) in the panel's tab group, off until the tabs' press half a second after the
            // panel wakes turns it on (Cosmetic_OnTabSelected: the tab chosen); the gamepad's hint the tab's helper sets.
            var tab = Parts(Child<SandboxCosmeticTab>((GameObject)GetField(panel, "cosmeticTabContainer"), "Cosmetics Tab"));
            tab.cosmeticTabType = StartSettings.SandboxCosmeticTab;
            Set(tab, "cosmeticsGroupKey", StartSettings.SandboxCosmeticTabGroup);
            tab.tabToggle.group = (ToggleGroup)GetField(panel, "cosmeticTabToggleGroup");
            var hint = GameParts(Child<ModularUIButtonHandler>(panel.gameObject, "Gamepad Hint"));
            hint.colorLibrary = StartSettings.ButtonColors;
            ((GamepadNavHelper)GetField(panel, "gamepadNavHelper")).helpers = new[] { new GamepadNavHelper.ButtonHelper { button1 = hint } };

            var grid = (GridLayoutGroup)GetField(panel, "roleContainer");
            grid.transform.SetParent(rolePage.transform, false);
            Place(grid, StartSettings.RoleGrid);
            grid.cellSize = StartSettings.RoleCell;
            grid.spacing = StartSettings.RoleSpacing;
            // The window's tab of the roles (the second of its general buttons), beside its pages.
            var roleTab = ((ModularUIButtonHandler[])GetField(panel, "generalButtons"))[1];
            roleTab.transform.SetParent(window.transform, false);
            Place(roleTab.button, StartSettings.RoleTabButton);
            // Its close (the last of its general buttons), at the window's upper right.
            var close = ((ModularUIButtonHandler[])GetField(panel, "generalButtons"))[4];
            close.transform.SetParent(window.transform, false);
            Place(close.button, StartSettings.SandboxCloseButton);
            PanelAnimator(panel, window);
            var select = (ModularUIButtonHandler)GetField(panel, "selectRoleButton");
            select.transform.SetParent(rolePage.transform, false);
            Place(select.button, StartSettings.SelectRoleButton);

            // The respawn command (its dead brought back), a button of the role page beside select, as a scene's button listens to it.
            Button(rolePage, "Respawn", StartSettings.RespawnButton).onClick.AddListener(panel.RespawnAllEntities);

            // The role button the panel's parts were given stands for its prefab: a real prefab takes its place.
            UnityEngine.Object.DestroyImmediate(((Component)GetField(panel, "roleSelectButtonPrefab")).gameObject);
            var assets = Child(panel.gameObject, "Prefabs");
            assets.SetActive(false);
            var prefab = new GameObject("Role Button", typeof(RectTransform));
            prefab.transform.SetParent(assets.transform, false);
            prefab.AddComponent<Image>();
            Set(prefab.AddComponent<SandboxRoleSelectButton>(), "button", prefab.AddComponent<Button>());
            Set(panel, "roleSelectButtonPrefab", Parts(prefab.GetComponent<SandboxRoleSelectButton>()));
        }

        /// <summary>
        /// The panel's animator, disabled until the panel opens it, on its open state ("alpha"), with its controller; the
        /// panel's canvas group is the window's.
        /// </summary>
        static void PanelAnimator(SandboxSettingHandler panel, GameObject window)
        {
            Set(panel, "panelCanvasGroup", window.AddComponent<CanvasGroup>());
            var animator = (Animator)GetField(panel, "panelAnimator");
            var controller = new RuntimeAnimatorController();
            var states = ScriptableObject.CreateInstance<SandboxPanelStates>();
            states.window = window;
            controller.behaviours = new StateMachineBehaviour[] { states };
            animator.runtimeAnimatorController = controller;
            animator.Play(SandboxPanelStates.Open);
            animator.enabled = false;
        }

        /// <summary>
        /// The states of the panel's animator controller, as its clips play them: open ("alpha"), the window shows and
        /// takes clicks; the ClosePanel trigger plays the close, in which the window takes no clicks and fades out, and
        /// at its end leaves it shut (off, the animator disabled on its open state, as the panel's ForceShutDown does).
        /// </summary>
        sealed class SandboxPanelStates : StateMachineBehaviour
        {
            public const string Open = "alpha", Close = "ClosePanel";

            public GameObject window;

            public override void OnStateUpdate(Animator animator, AnimatorStateInfo state, int layerIndex)
            {
                var group = window.GetComponent<CanvasGroup>();
                if (state.IsName(Open))
                {
                    group.alpha = 1f;
                    group.blocksRaycasts = true;
                    if (!animator.GetBool(Close)) return;
                    animator.ResetTrigger(Close);
                    animator.Play(Close);
                    return;
                }
                group.blocksRaycasts = false;
                group.alpha = 1f - state.normalizedTime;
                if (state.normalizedTime < 1f) return;
                window.SetActive(false);
                animator.Play(Open);
                animator.enabled = false;
            }
        }

        /// <summary>The graphic (or the button, given an image to take the clicks) lies on the screen at the rectangle's centre with its size.</summary>
        static void Place(Component part, Rect place)
        {
            if (part.GetComponent<Graphic>() == null) part.gameObject.AddComponent<Image>();
            var rect = (RectTransform)part.transform;
            rect.sizeDelta = place.size;
            rect.position = new Vector3(place.x, place.y, 0f);
        }

        static object GetField(object component, string field) =>
            component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(component);
    }
}
