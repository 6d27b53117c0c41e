using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
    /// <summary>
    /// An up/down counter for a numeric setting. The allowed range can depend on the player count
    /// through per-count bound arrays.
    /// </summary>
    public class CounterSettingValueHandler : SettingsHandler.SettingValueHandler
    {
        public TextMeshProUGUI counter;
        public Button upButton;
        public Button downButton;
        /// <summary>
        /// Indexed by player count. Entries past the end of the array mean no lower bound for those
        /// counts.
        /// </summary>
        [Header("This array defines the minimum possible values for this setting", order = 0)]
        [Space(-10, order = 1)]
        [Header("based on the number of players. If shorter than 16 there will be no bound for the missing players", order = 2)]
        [Space(10, order = 3)]
        [Space(25)]
        public int[] minimumValues;
        /// <summary>
        /// Same indexing as minimumValues. A missing entry leaves the upper bound open.
        /// </summary>
        [Header("This array defines the maximum possible values for this setting", order = 0)]
        [Space(-10, order = 1)]
        [Header("based on the number of players. If shorter than 16 there will be no bound for the missing players", order = 2)]
        [Space(10, order = 3)]
        [Space(25)]
        public int[] maximumValues;

        private void Start() {
        }

        public void Up() {
        }

        public void Down() {
        }

        public override void SetValueToUI(float value) {
        }

        /// <summary>
        /// This always returns 0 and the string form always returns null, whatever the UI shows.
        /// </summary>
        public override float GetValueFromUI() { return 0f; }
        public override void SetInteractable(bool interactable) { }

        public override void RefreshSettings() {
        }

        public override string GetValueFromUIString() { return null; }
    }
}
