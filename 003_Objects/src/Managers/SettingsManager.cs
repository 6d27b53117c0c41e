using System;
using UnityEngine;
using UnityEngine.Audio;
using Utilities;

namespace Managers
{
    /// <summary>
    /// The app's settings: its test modes, and the mixer groups the settings route sounds to.
    /// </summary>
    public class SettingsManager : Singleton<SettingsManager>
    {
        /// <summary>The app's test switches.</summary>
        [Serializable]
        public class TestModeSettings
        {
            /// <summary>The customer event UI is tested: it refreshes at once.</summary>
            public bool UICustomerEvent;
        }

        [Serializable]
        public class AppSettings
        {
            public TestModeSettings TestMode = new TestModeSettings();
        }

        public AppSettings App = new AppSettings();

        [SerializeField] private SerializableDictionary<ESettingsMixerGroup, AudioMixerGroup> mixerGroups = new SerializableDictionary<ESettingsMixerGroup, AudioMixerGroup>();

        /// <summary>The mixer group the settings route the group's sounds to; null when none is set.</summary>
        public static AudioMixerGroup GetMixerGroup(ESettingsMixerGroup group) =>
            Instance.mixerGroups != null && Instance.mixerGroups.TryGetValue(group, out AudioMixerGroup mixer) ? mixer : null;

        /// <summary>Whether the player is the one playing on this machine; false for none.</summary>
        public bool CheckIfPlayerIsLocal(Handlers.GameHandlers.PlayerHandlers.PlayableEntity player) => player != null && player.IsLocal;
    }

    /// <summary>The customer event UI's constants.</summary>
    public static class Const_CustomerEvent
    {
        /// <summary>How often (ms) the customer event UI refreshes.</summary>
        public static int refreshRateMs = 1000;
    }
}
