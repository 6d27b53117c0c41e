using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// A setting's control on the settings panel: it shows the setting named settingName and
    /// writes its changes to the game settings.
    /// </summary>
    public abstract class UISettingControl : MonoBehaviour
    {
        [SerializeField] protected string settingName;

        public string GetSettingName => settingName;

        /// <summary>Shows the control's current value as selected.</summary>
        public abstract void SetSelectedStatus();
    }

    /// <summary>An on/off setting; a role ban when isRoleBan is set (its name is then the role).</summary>
    public class UIToggleButtonHandler : UISettingControl
    {
        public bool toggleValue;
        public bool isRoleBan;
        [SerializeField] private GameObject onMark;
        [SerializeField] private GameObject offMark;

        public override void SetSelectedStatus()
        {
            if (onMark != null) onMark.SetActive(toggleValue);
            if (offMark != null) offMark.SetActive(!toggleValue);
        }

        /// <summary>Flips the setting (the button's click).</summary>
        public void Toggle()
        {
            toggleValue = !toggleValue;
            if (isRoleBan)
                GameSettingsHandler.Instance.SetBan(settingName, toggleValue);
            else
                GameSettingsHandler.Instance.SetCurrentSetting(settingName, toggleValue ? 1f : 0f);
            SetSelectedStatus();
        }
    }

    /// <summary>A setting picked from a list of options (its value is the option's index).</summary>
    public class UIDropdownHandler : UISettingControl
    {
        [System.Serializable]
        public class OptionConfig
        {
            public string Name;
        }

        public TMP_Text valueText;
        public List<OptionConfig> optionsConfigs = new List<OptionConfig>();
        public List<GameObject> optionGameObjects = new List<GameObject>();

        public int currentSelectedIndex { get; private set; }

        public void SetCurrentSelectedIndex(int index) => currentSelectedIndex = index;

        /// <summary>Picks the option (an option's click) and stores it as the setting's value.</summary>
        public void SelectOption(int index)
        {
            SetCurrentSelectedIndex(index);
            if (valueText != null && index < optionsConfigs.Count)
                valueText.text = optionsConfigs[index].Name;
            GameSettingsHandler.Instance.SetCurrentSetting(settingName, index);
            SetSelectedStatus();
        }

        public override void SetSelectedStatus()
        {
            for (int i = 0; i < optionGameObjects.Count; i++)
                if (optionGameObjects[i] != null && optionGameObjects[i].TryGetComponent(out DropdownOptionHandler option))
                    option.SetSelected(i == currentSelectedIndex);
        }
    }

    /// <summary>One option of a dropdown setting.</summary>
    public class DropdownOptionHandler : MonoBehaviour
    {
        [SerializeField] private GameObject selectedMark;

        public bool IsSelected { get; private set; }

        public void SetSelected(bool selected)
        {
            IsSelected = selected;
            if (selectedMark != null) selectedMark.SetActive(selected);
        }

        /// <summary>Shows this option as the one chosen.</summary>
        public void SetSelectedStatus() => SetSelected(true);
    }

    /// <summary>A numeric setting set with a slider.</summary>
    public class UISliderHandler : UISettingControl
    {
        public TMP_Text valueText;
        public Slider Slider;

        /// <summary>Stores the slider's value as the setting's (the slider's change).</summary>
        public void OnSliderChanged()
        {
            GameSettingsHandler.Instance.SetCurrentSetting(settingName, Slider.value);
            SetSelectedStatus();
        }

        public override void SetSelectedStatus()
        {
            if (valueText != null && Slider != null)
                valueText.text = ((int)Slider.value).ToString();
        }
    }
}
