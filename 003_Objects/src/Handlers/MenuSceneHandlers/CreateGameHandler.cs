/*
 * Keeps a menu panel's mode and map display in line with the selection. A chosen mode sets the
 * mode and default-map icons, names and beta banner and resets the max-player slider. A chosen map
 * replaces only the map display, and a private game hides the settings group. The panel listens to
 * the static mode event and to the handler's instance events only while it is enabled.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.MenuSceneHandlers {
    public class CreateGameHandler : MonoBehaviour {
        [Header("UI")]
        [SerializeField] private Image modeImage;
        [SerializeField] private Image mapImage;

        [Space]
        [SerializeField] private TMP_Text modeNameText;
        [SerializeField] private TMP_Text mapNameText;

        [Space]
        [SerializeField] private GameObject mapBetaBanner;

        [Space]
        [SerializeField] private GameObject settingsParent;
        [SerializeField] private Slider maxPlayerSlider;

        [Header("Level Gate")]
        [SerializeField] private GameObject levelGateToggleParent;
        [SerializeField] private Toggle levelGateToggle;
        [SerializeField] private TMP_Text levelGateLabel;

        [Header("Handlers")]
        [SerializeField] private ModeSelectHandler modeSelectHandler;

        public Toggle GetLevelGateToggle() => levelGateToggle;
        public GameObject GetLevelGateToggleParent() => levelGateToggleParent;
        public TMP_Text GetLevelGateLabel() => levelGateLabel;
        public Slider GetMaxPlayerSlider() => maxPlayerSlider;

        private void OnEnable() {
            // Subscriptions exist only while the panel is enabled, so changes made while it is
            // disabled are not received; TransitionedTo reads the private setting again.
            ModeSelectHandler.OnModeSelected += UpdateModeSelected;
            modeSelectHandler.MapUpdated += UpdateMapSelected;

            modeSelectHandler.GameIsPrivateUpdated += OnPrivatePublicSettingChanged;
        }

        private void OnDisable() {
            ModeSelectHandler.OnModeSelected -= UpdateModeSelected;
            modeSelectHandler.MapUpdated -= UpdateMapSelected;

            modeSelectHandler.GameIsPrivateUpdated -= OnPrivatePublicSettingChanged;
        }

        #region Actions
        
        public void TransitionedTo() {
            OnPrivatePublicSettingChanged(modeSelectHandler.IsPrivate());
        }

        private void UpdateModeSelected(object sender, GameModesData.ModeBubble modeBubble) {
            modeImage.sprite = modeBubble.icon;
            modeNameText.text = modeBubble.name;
            mapImage.sprite = modeBubble.defaultBubble.smallMapIcon;
            mapNameText.text = modeBubble.defaultBubble.name;

            mapBetaBanner.SetActive(modeBubble.defaultBubble.isMapInBeta);

            // Every newly chosen mode resets the slider value.
            UpdateMaxPlayerSlider(modeBubble, true);
        }

        private void UpdateMapSelected(object sender, MapsData.MapBubble gamemodeBubble) {
            mapImage.sprite = gamemodeBubble.smallMapIcon;
            mapNameText.text = gamemodeBubble.name;
            
            mapBetaBanner.SetActive(gamemodeBubble.isMapInBeta);
        }

        private void OnPrivatePublicSettingChanged(bool gameIsPrivate) {
            settingsParent.SetActive(!gameIsPrivate);
        }

        /// <summary>
        /// Team modes ignore resetSlider and offer only the even counts in the inclusive range,
        /// with the value first placed at RangeStart. For example, a range of 3 to 8 gives 4, 6 and
        /// 8.
        /// </summary>
        private void UpdateMaxPlayerSlider(GameModesData.ModeBubble modeBubble, bool resetSlider)
        {
            if(modeBubble.TeamModeActive)
            {
                maxPlayerSlider.value = modeBubble.maxPlayerRange.RangeStart;
                maxPlayerSlider.minValue = modeBubble.maxPlayerRange.RangeStart;
                maxPlayerSlider.maxValue = modeBubble.maxPlayerRange.RangeEnd;

                var steps = new List<int>();

                for (int i = modeBubble.maxPlayerRange.RangeStart; i <= modeBubble.maxPlayerRange.RangeEnd; i++)
                {
                    if (i % 2 == 0) steps.Add(i);
                }

                maxPlayerSlider.SetListWithoutNotify(steps);
                
                return;
            }

            // Both bounds are raised to at least 1, so a range of 0 to 16 becomes 1 to 16.
            int adjustedMin = Mathf.Max(1, modeBubble.maxPlayerRange.RangeStart);
            int adjustedMax = Mathf.Max(1, modeBubble.maxPlayerRange.RangeEnd);

            maxPlayerSlider.minValue = adjustedMin;
            maxPlayerSlider.maxValue = adjustedMax;
            // Passing null clears any even-count list left over from a team mode.
            maxPlayerSlider.SetListWithoutNotify(null);

            if (resetSlider)
            {
                // Later rules override earlier ones. The value starts at 12, or at the max if that
                // is lower. Modes not selectable online use the max, and tag modes under either
                // schema use the min, so a tag range of 4 to 20 starts at 4.
                maxPlayerSlider.value = Mathf.Min(12, adjustedMax);

                if (!modeBubble.onlineSelectable) maxPlayerSlider.value = adjustedMax;

                if (modeBubble.gamemodeSchema.GameMode == GameModes.ModeId.tag || modeBubble.checkSchema.GameMode == GameModes.ModeId.tag) maxPlayerSlider.value = adjustedMin;
            }
        }
        #endregion
    }
}
