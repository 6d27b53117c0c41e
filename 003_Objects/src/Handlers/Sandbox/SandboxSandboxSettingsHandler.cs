using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Newtonsoft.Json;
using Photon.Pun;
using UnityEngine;
using Utilities;

namespace Handlers.Sandbox
{
    /// <summary>
    /// The settings of the sandbox session: whether it runs alone or hosted, the player slots still
    /// free, the tasks and aggressor roles left out, the match conditions and the body colours'
    /// materials; the settings panel reads and changes them.
    /// </summary>
    public class SandboxSandboxSettingsHandler : MonoBehaviour
    {
        private const string COSMETIC_LOADOUT_PREF = "SandboxCosmeticLoadout";

        /// <summary>The settings the sandbox saves.</summary>
        [Serializable]
        public class SandboxCereal
        {
            public SandboxUserSettings sandboxUserSettings => GameSettingsHandler.SandboxUserSettings;
        }

        /// <summary>Whether the sandbox's settings panel is open.</summary>
        public static bool inSandboxSettings;

        public static SandboxSandboxSettingsHandler Instance { get; private set; }

        public readonly SandboxCereal cereal = new SandboxCereal();

        /// <summary>The material of each body colour.</summary>
        public SerializableDictionary<ColorType, Material> colorMaterial = new SerializableDictionary<ColorType, Material>();

        /// <summary>The aggressor roles no player is given.</summary>
        public List<RoleType> excludedAggressorRoles = new List<RoleType>();

        /// <summary>The tasks (and sabotages) left out of the map, by id.</summary>
        public string[] excludedActiveTasks = new string[0];

        /// <summary>How many players were asked to answer the sandbox's settings.</summary>
        public int numberOfPeoplePrompted;

        /// <summary>Whether the match conditions are simulated.</summary>
        public bool toggleMatchConditions;

        /// <summary>Set while the sandbox is being left.</summary>
        public bool isExitingSandbox;

        /// <summary>The player slots a standalone sandbox offers.</summary>
        [SerializeField] private int standaloneSlots = 15;

        /// <summary>Whether the sandbox runs on this machine alone (no game server).</summary>
        public bool isStandAloneSandbox => !GameManager.ConnectedToGameServer;

        /// <summary>Whether this player may fill the free player slots (alone or as host).</summary>
        public bool canOccupySlots => isStandAloneSandbox || PhotonNetwork.IsMasterClient;

        /// <summary>The player slots no entity holds, by number.</summary>
        public List<int> freePlayerSlots
        {
            get
            {
                int used = PlayableEntity.PlayableEntities.Count;
                int max = !isStandAloneSandbox && PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.MaxPlayers : standaloneSlots;
                return Enumerable.Range(used, Mathf.Max(0, max - used)).ToList();
            }
        }

        /// <summary>The unlockables picked, by the type of their slot.</summary>
        public Dictionary<string, SelectedUnlockable> UnlockableSelected => GameSettingsHandler.SandboxUserSettings.unlockableSelected;

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        /// <summary>
        /// The local player answers the sandbox's settings: the prompts are over, its setup ends and
        /// the settings are saved.
        /// </summary>
        public void AnswerEntitySettings()
        {
            numberOfPeoplePrompted = 0;
            if (OwnedPlayerController.localPlayer != null)
                OwnedPlayerController.localPlayer.thisPlayerSetupSandboxMode = false;
            GameSettingsHandler.UpdateUserSettingsSandbox();
        }

        /// <summary>Lets the sabotage be assigned again, or leaves it out.</summary>
        public void RequestExclusion(string sabotageId, bool assignable)
        {
            if (assignable)
                FreeUpTask(sabotageId);
            else
                ExcludeTask(sabotageId);
        }

        /// <summary>Whether a map feature that is on adds the task.</summary>
        public bool IsMapFeatureTaskForciblyAdded(string taskId) =>
            FindObjectsOfType<MapFeature>().Any(f => f.IsEnabled
                && SandboxMapFeaturesCategory.GetSandboxMapFeature(f.GetFeatureIdentifier).sandboxActiveTaskIds.Contains(taskId));

        /// <summary>Takes the task off the excluded tasks.</summary>
        public void FreeUpTask(string taskId) => excludedActiveTasks = excludedActiveTasks.Where(t => t != taskId).ToArray();

        /// <summary>Adds the task to the excluded tasks (once).</summary>
        public void ExcludeTask(string taskId)
        {
            if (!excludedActiveTasks.Contains(taskId))
                excludedActiveTasks = excludedActiveTasks.Append(taskId).ToArray();
        }

        /// <summary>Keeps the cosmetics picked in the player prefs, for the next sandbox.</summary>
        public void CacheCosmeticLoadout() =>
            PlayerPrefs.SetString(COSMETIC_LOADOUT_PREF, JsonConvert.SerializeObject(UnlockableSelected));
    }
}
