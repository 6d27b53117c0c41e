using System;
using System.Collections.Generic;
using UI.Settings.NanoObjects;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace UI.Settings
{
    /// <summary>The settings panel's own controls: the sound toggles, the controls' choices and bindings, and the controller's sensitivity.</summary>
    [Serializable]
    public class OriginalUISettings
    {
        /// <summary>The sound effects' and music's toggle buttons.</summary>
        [Serializable]
        public class SoundToggles
        {
            public Selectable ToggleSFXButton;
            public Selectable ToggleMusicButton;
        }

        public SoundToggles ToggleSify = new SoundToggles();
        public Selectable muteIngame;
        public Selectable muteEndCamera;
        public SettingsToggle useTouchControls = new SettingsToggle();
        public Selectable controlsStandaloneDropdown;

        /// <summary>The action that toggles the settings' action mode.</summary>
        public InputAction toggleActionMode;

        /// <summary>The binding rows of the keyboard and mouse, and of the gamepad, by action.</summary>
        public Dictionary<string, SettingsControlRow> kbmBindings = new Dictionary<string, SettingsControlRow>();
        public Dictionary<string, SettingsControlRow> gamepadBindings = new Dictionary<string, SettingsControlRow>();

        public float controllerSensitivity = 50f;
    }
}
