/*
 * A single row in the preset list, showing a preset's name, game mode and date and passing select
 * and delete clicks to the PresetPanelHandler above it. AssignPresetId must set PresetName to the
 * same id the panel uses as its dictionary key, because both forwarded calls pass PresetName back
 * to the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    public class PresetRow : MonoBehaviour
    {
        [Header("Data")]
        public string PresetName;
        [Header("UI")]
        public TextMeshProUGUI PresetNameTextObject;
        public TextMeshProUGUI GameModeTextObject;
        public TextMeshProUGUI DateTextObject;
        public Button target;
        public Button deleteTarget;
        [Header("Selected Objects")]
        public GameObject SelectedBorder;
        public Image GamepadBorder;
        /// <summary>
        /// Moves gamepad focus to this row's border only when its GamepadNavHelper is enabled, and
        /// then selects the preset.
        /// </summary>
        public void SetSelectedPreset()
        {
            if (GetComponent<GamepadNavHelper>().enabled)
                GamepadNavHelper.SelectGridItem(GamepadBorder.transform, false);

            GetComponentInParent<PresetPanelHandler>().SetSelectedPreset(PresetName);
        }

        public void DeletePreset()
        {
            if (GetComponent<GamepadNavHelper>().enabled)
                GamepadNavHelper.SelectGridItem(GamepadBorder.transform, false);

            GetComponentInParent<PresetPanelHandler>().DeletePreset(PresetName);
        }

        public void EnableBorder(bool showBorder)
        {
            SelectedBorder.SetActive(showBorder);
        }

        public void AssignPresetId(string id, Preset preset)
        {
            Debug.Log($"Assigning PresetRow: {id} - {preset.Name}");
            PresetName = id;

            if (PresetNameTextObject != null)
                PresetNameTextObject.text = preset.Name;

            if(target != null)
                target.name = preset.GameMode + "_" + preset.Name;

            // GameMode is stored as a float and is cast back to the enum to show its name.
            if (GameModeTextObject != null)
                GameModeTextObject.text = ((GameMode)preset.GameMode).ToString();

            if (DateTextObject != null)
                DateTextObject.text = preset.Date;

            name = "Preset - " + id;

            // Delete is enabled for every id except "0", which the panel also refuses to delete.
            deleteTarget.interactable = true;
            if(id == "0")
                deleteTarget.interactable = false;
        }
    }
}
