using System;
using UnityEngine.UI;

namespace UI.Settings.NanoObjects
{
    /// <summary>A settings toggle: whether it is on.</summary>
    [Serializable]
    public class SettingsToggle
    {
        public Toggle toggle;

        public bool IsOn => toggle != null && toggle.isOn;
    }

    /// <summary>A row of the controls' bindings: its button.</summary>
    [Serializable]
    public class SettingsControlRow
    {
        public Button button;
    }
}
