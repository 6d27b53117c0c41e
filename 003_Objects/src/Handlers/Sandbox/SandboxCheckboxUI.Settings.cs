using System;

namespace Handlers.Sandbox
{
    public partial class SandboxCheckboxUI
    {
        /// <summary>Calls back with the new value whenever the checkbox changes.</summary>
        public void Initialize(Action<bool> onValueChanged) => toggle.onValueChanged.AddListener(value => onValueChanged(value));

        /// <summary>Shows the value (without calling back) and lets the checkbox be used or not.</summary>
        public void InitializeWithValue(bool value, bool interactable)
        {
            toggle.SetIsOnWithoutNotify(value);
            toggle.interactable = interactable;
        }
    }
}
