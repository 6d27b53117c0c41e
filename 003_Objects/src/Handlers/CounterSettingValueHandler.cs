/*
 * Integer counter control for a settings screen, built on SettingsHandler.SettingValueHandler. The
 * counter text is the stored value: Up and Down parse it, step it by one, show it again within the
 * bounds for the current Photon room size, and then call the inherited SetValue. The bound arrays
 * are indexed by player count, and RefreshSettings reapplies them after the count changes.
 */
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
    public class CounterSettingValueHandler : SettingsHandler.SettingValueHandler
    {
        public TextMeshProUGUI counter;
        public Button upButton;
        public Button downButton;
        [Header("This array defines the minimum possible values for this setting", order = 0)]
        [Space(-10, order = 1)]
        [Header("based on the number of players. If shorter than 16 there will be no bound for the missing players", order = 2)]
        [Space(10, order = 3)]
        [Space(25)]
        public int[] minimumValues;
        [Header("This array defines the maximum possible values for this setting", order = 0)]
        [Space(-10, order = 1)]
        [Header("based on the number of players. If shorter than 16 there will be no bound for the missing players", order = 2)]
        [Space(10, order = 3)]
        [Space(25)]
        public int[] maximumValues;

        /// <summary>
        /// Listeners are added once here, and each click reads the value back from the text rather
        /// than from a field.
        /// </summary>
        private void Start() {
            upButton.onClick.AddListener(Up);
            downButton.onClick.AddListener(Down);
        }

        public void Up() {
            SetValueToUI(GetValueFromUI() + 1);
            SetValue();
        }

        public void Down() {
            SetValueToUI(GetValueFromUI() - 1);
            SetValue();
        }

        /// <summary>
        /// Shows the value, kept within the bounds for the room's player count; a bound stops its button.
        /// </summary>
        public override void SetValueToUI(float value) {
            // With no player list this counts as zero players, so index 0 of each bound array
            // applies.
            int players = Photon.Pun.PhotonNetwork.PlayerList?.Length ?? 0;
            // Example: with 5 players and a 16-entry array, minimumValues[5] is the floor; with 16
            // or more players the index is past the end, so float.MinValue leaves the value
            // unbounded below.
            float min = minimumValues != null && players < minimumValues.Length ? minimumValues[players] : float.MinValue;
            float max = maximumValues != null && players < maximumValues.Length ? maximumValues[players] : float.MaxValue;
            // Example: value 11 with min 2 and max 10 becomes 10, so the up button is disabled
            // below (10 < 10 is false) while the down button stays active.
            value = Mathf.Max(Mathf.Min(value, max), min);
            counter.text = value.ToString();
            downButton.interactable = value > min;
            upButton.interactable = value < max;
        }

        /// <summary>
        /// Text that does not parse reads as 0, and the next SetValueToUI clamps that 0 into range.
        /// </summary>
        public override float GetValueFromUI() { return float.TryParse(counter.text, out float value) ? value : 0f; }

        /// <summary>
        /// Enabling here ignores the bounds; a later SetValueToUI call turns off whichever button
        /// sits at a bound.
        /// </summary>
        public override void SetInteractable(bool interactable) {
            upButton.interactable = interactable;
            downButton.interactable = interactable;
        }

        /// <summary>The bounds follow the player count: the value shown is kept within them again.</summary>
        public override void RefreshSettings() {
            SetValueToUI(GetValueFromUI());
        }

        public override string GetValueFromUIString() { return counter.text; }
    }
}
