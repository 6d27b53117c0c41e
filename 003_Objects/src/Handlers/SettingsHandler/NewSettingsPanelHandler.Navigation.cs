using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnodex;

namespace Handlers.SettingsHandler
{
    /// <summary>The game's scenes the settings panel checks for.</summary>
    public enum Scene
    {
        MainMenu,
        Game
    }

    public static class SceneExtensions
    {
        /// <summary>The scene of that name is the one shown.</summary>
        public static bool IsActive(this Scene scene) => SceneManager.GetActiveScene().name == scene.ToString();
    }

    /// <summary>A mode's how-to-play, and the mode it shows.</summary>
    public class GamemodeHowToHandler : MonoBehaviour
    {
        public GameModeHandler.ModeInfo modeData;
    }

    /// <summary>
    /// The settings panel's other half: the local member, applying settings, its popups, its
    /// loader and blocker, the navigation of its roles and presets, and the old settings kept.
    /// </summary>
    public partial class NewSettingsPanelHandler
    {
        /// <summary>A setting of the old settings, by name, that can be set.</summary>
        public class OldGameSetting
        {
            private readonly GameSettings settings;
            private readonly string name;

            public OldGameSetting(GameSettings settings, string name)
            {
                this.settings = settings;
                this.name = name;
            }

            public void SetValue(float value) => settings?.SetValue(name, value);
        }

        [Separator("Modes")]
        [SerializeField] private Toggle[] velnodexToggles = new Toggle[0];
        [SerializeField] private GamemodeHowToHandler gamemodeHowTo;
        [SerializeField] private List<GameObject> gameModesNav = new List<GameObject>();
        [SerializeField] private ScrollRect gameModesScroll;
        [SerializeField] private List<GameObject> defaultNavigationObjects = new List<GameObject>();
        [SerializeField] private GameObject InputBlocker;
        [SerializeField] private GameObject loader;
        [SerializeField] private bool resetDefaultNavigation;
        private bool rearrangeDefaultNavigation;

        /// <summary>
        /// The panel gathers what no scene file keeps for it: its modes' handlers (by mode), its settings and its
        /// categories, from its children; it starts on the master mode (the one its settings load in).
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            allGameModeHandlers ??= GetComponentsInChildren<GameModeHandler>(true).ToDictionary(mode => mode.GameMode);
            allSettingsObjectHandlers ??= GetComponentsInChildren<SettingObjectHandler>(true).ToList();
            allCategoryHandlers ??= GetComponentsInChildren<CategoryHandler>(true).ToList();
            if (currentGameModeHandler == null && allGameModeHandlers.TryGetValue(EGameMode.Master, out var master))
                currentGameModeHandler = master;
        }

        /// <summary>The local player as a member of the room.</summary>
        private static RoomMember Me => RoomClient.Me;

        /// <summary>The settings are applied to the panel (the master mode's, as it changes them).</summary>
        private void ManageSettingWithTweens(GameSettings settings) => InitializeSettings(settings);

        /// <summary>Sends every setting, the ones off included.</summary>
        private void ApplySettings() => SendSettings(true);

        private void OnSettingPopupOpened(SettingObjectHandler setting) => gamepadNavHelper.lastSelected = setting.gameObject;

        private void OnSettingPopupClosed(SettingObjectHandler setting)
        {
            if (EventSystem.current != null && gamepadNavHelper.lastSelected != null)
                EventSystem.current.SetSelectedGameObject(gamepadNavHelper.lastSelected);
        }

        /// <summary>Shows the loader while the blocker is up (a frame at least).</summary>
        private IEnumerator ShowLoader(bool show)
        {
            if (loader != null)
                loader.SetActive(show);
            yield return null;
        }

        /// <summary>The old settings' value of the name, unless it is excluded.</summary>
        private OldGameSetting GetOldGameSetting(List<string> excludedSettings, string id) =>
            new OldGameSetting(excludedSettings != null && excludedSettings.Contains(id) ? null : oldGmeSettings, id);

        /// <summary>The roles shown in the mode get their places on the navigation grid.</summary>
        public void SetupRoleNav(EGameMode mode)
        {
            if (allRoles == null)
                return;
            foreach (var role in allRoles.Where(r => r != null && r.gameObject.activeInHierarchy))
            {
                var element = role.GetComponent<GamepadNavigationGridElement>() ?? role.gameObject.AddComponent<GamepadNavigationGridElement>();
                element.Auto();
            }
        }

        /// <summary>The presets get their places on the navigation grid, from the first.</summary>
        private void SetupPresetNav()
        {
            foreach (Transform child in PresetsPanelHandler.transform)
            {
                var element = child.GetComponent<GamepadNavigationGridElement>() ?? child.gameObject.AddComponent<GamepadNavigationGridElement>();
                element.Auto();
            }
            PresetsPanelHandler.SetCurrentPresetNav(0);
        }

        /// <summary>
        /// What sorts a role by difficulty: the fewest role points it takes, whether it plays for
        /// the ducks (a traitor), and whether it wins without having to kill.
        /// </summary>
        private static void GetX(RoleSquareSettingsHandler role, out int minRP, out bool traitor, out bool alwaysWin)
        {
            minRP = (int)role.GetValue<float>("minRP");
            traitor = role.RoleType.GetFaction() == ERoleFaction.Ducks;
            alwaysWin = !role.RoleType.HasRequirement(ERoleRequirement.Kills);
        }
    }
}
