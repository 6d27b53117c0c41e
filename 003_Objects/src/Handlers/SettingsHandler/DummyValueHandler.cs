/*
 * Meets the SettingValueHandler contract without any UI: all setters and the refresh do nothing,
 * and reads always return 0 or null.
 */
using UnityEngine;

namespace Handlers.SettingsHandler
{
    public class DummyValueHandler : SettingValueHandler
    {
        public override void SetValueToUI(float value)
        {
        }

        public override float GetValueFromUI()
        {
            return 0;
        }

        public override void SetInteractable(bool interactable)
        {
        }

        public override void RefreshSettings()
        {
        }

        public override string GetValueFromUIString()
        {
            return null;
        }
    }
}
