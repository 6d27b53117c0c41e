using System.Collections.Generic;
using UnityEngine;

namespace Managers.GameManagers {
    /// <summary>
    /// The match-wide ids and state the map managers share: sabotage, task and red-herring ids,
    /// the current map, the open task panel, the active sabotages and the custom-play containers.
    /// </summary>
    public static class Shared {
        public const string SAB_LIGHTS = "sab_lights", SAB_SCANNER = "sab_scanner", SAB_ECHOLOCATION = "sab_echolocation",
            SAB_ASH = "sab_ash", SAB_NUKE = "sab_nuke", SAB_TREE = "sab_tree", SAB_SAFE = "sab_safe", SAB_REACTOR = "sab_reactor",
            SAB_MUDDY = "sab_muddy", SAB_LIGHTNING = "sab_lightning", SAB_POISON_LEVER = "sab_poison_lever",
            SAB_SHEEP_TIMER = "sab_sheep_timer", SAB_LOW_VIEW_FRUIT = "sab_low_view_fruit",
            SAB_LOW_VIEW_AQUARIUM = "sab_low_view_aquarium", SAB_WATER_PUMP = "sab_water_pump";
        public const string TASK_PILLOW = "task_pillow", TASK_PILLOW_SEN_GREENTINT = "task_pillow_sen_greentint",
            TASK_JELLY_BUTTONS = "task_jelly_buttons", TASK_JELLY_BUTTONS_SEN_MASK = "task_jelly_buttons_sen_mask";
        public const string HERRING_HELIUM = "herring_helium";
        public const string CUSTOM_MATCH_EVENT = "custom_match";
        public const string PLAYER_INFO_GENERAL = "player_info_general";

        /// <summary>Animator values of the "Sabotage" parameter.</summary>
        public enum SabotageConfig { Select, Customise, Enhance, Extinguish, Evacuate }

        public static int MapId;
        public static ITaskPanelState CurrentTaskPanel;
        public static bool SafewordActive;
        public static readonly HashSet<string> ActiveSabotages = new HashSet<string>();
        public static GameObject CustomPlayContainer;
        public static readonly List<GameObject> CustomPlayContainers = new List<GameObject>();

        public static bool IsSafewordActive() => SafewordActive;
        public static bool SabotageActive(string sabotageId) => ActiveSabotages.Contains(sabotageId);
        /// <summary>0 to max - 1.</summary>
        public static int RandomIntExclude(int max) => Random.Range(0, max);
        /// <summary>0 to max, both included.</summary>
        public static int RandomInt(int max) => Random.Range(0, max + 1);

        public static void ClearCustomPlayContainer() {
            if (CustomPlayContainer != null) Object.Destroy(CustomPlayContainer);
            CustomPlayContainer = null;
        }

        public static void ClearCustomPlayContainers() {
            foreach (var container in CustomPlayContainers)
                if (container != null) Object.Destroy(container);
            CustomPlayContainers.Clear();
        }
    }

    /// <summary>The open task panel as the map manager sees it.</summary>
    public interface ITaskPanelState {
        bool openedTask { get; }
        string taskID { get; }
        void Close();
        void CloseInstantly();
    }
}
