/*
 * Lets the player cycle through a fixed list of option strings, storing the choice as an index
 * into possibleValues. Values come in as floats, are clamped into the valid index range and
 * truncated to an int; reads return that index as a float or the matching option string. On
 * non-touch devices Start adds a ModularUIButtonHandler, marks it as selectable and as
 * incrementing the setting, forwards its Normal event to a click on its button, and links it back
 * to this handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    public partial class CyclingSettingValueHandler : SettingValueHandler
    {
        public Button button;
        public TextMeshProUGUI text;
        public ModularUIButtonHandler modularButtonHandler;
        /// <summary>
        /// Index of the option currently shown.
        /// </summary>
        private int internalState;

        [Header("This array defines the list of possible options in the cycle menu")] [Space(25)]
        public string[] possibleValues;

        [SerializeField] public string[] possibleValuesTranslationKeys;

        private void Start()
        {
            if (!InputDeviceHandler.IsTouch)
            {
                modularButtonHandler = AddComponent<ModularUIButtonHandler>(gameObject);

                modularButtonHandler.incrementSettingValue = true;
                modularButtonHandler.selectable = true;

                // The Normal event from the modular handler is turned into a click on its button,
                // so gamepad or keyboard input goes through the same click path as a pointer.
                modularButtonHandler.AddListener(ModularUIButtonHandler.UnityEventType.Normal, () =>
                {
                    modularButtonHandler.button.onClick.Invoke();
                });

                modularButtonHandler.settingValueHandler = this;
            }
        }

        public override void SetValueToUI(float value)
        {
            // Clamps to the range 0 to Length - 1 and then truncates: with three options, 4.7
            // becomes 2, -2 becomes 0 and 1.9 becomes 1.
            if (value < 0)
            {
                value = 0;
            }

            if (value > possibleValues.Length - 1)
            {
                value = possibleValues.Length - 1;
            }

            internalState = (int)value;

            SetButtonTextToCurrentValue();
        }

        public override float GetValueFromUI()
        {
            return internalState;
        }

        public override void SetInteractable(bool interactable)
        {
            GetComponent<Button>().interactable = interactable;
        }

        public override void RefreshSettings()
        {
            return;
        }

        public override string GetValueFromUIString()
        {
            // Indexes possibleValues directly with the stored index, so the string always matches
            // the option that SetValueToUI clamped to.
            return possibleValues[internalState];
        }
    }
}
