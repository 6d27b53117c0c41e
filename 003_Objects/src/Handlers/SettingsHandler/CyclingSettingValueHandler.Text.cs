using UnityEngine;

namespace Handlers.SettingsHandler
{
    public partial class CyclingSettingValueHandler
    {
        /// <summary>Adds a component of the type to the object.</summary>
        private static T AddComponent<T>(GameObject target) where T : Component => target.AddComponent<T>();

        /// <summary>
        /// Shows the current value on the button: its translation when it has a key, else the value
        /// itself.
        /// </summary>
        private void SetButtonTextToCurrentValue()
        {
            if (text == null || possibleValues == null || internalState >= possibleValues.Length)
                return;
            bool translated = possibleValuesTranslationKeys != null && internalState < possibleValuesTranslationKeys.Length &&
                              !string.IsNullOrEmpty(possibleValuesTranslationKeys[internalState]);
            text.text = translated ? Localization.Get(possibleValuesTranslationKeys[internalState]) : possibleValues[internalState];
        }
    }
}
