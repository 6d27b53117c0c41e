using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Voice;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>Where the chosen microphone's name is kept between sessions.</summary>
    public interface IDeviceNamePersistence
    {
        string GetSavedDeviceNameSetting();
        string GetDefaultDeviceName();
        void SaveDeviceName(string deviceName);
    }

    /// <summary>Keeps the chosen microphone's name in the player's prefs, under a key.</summary>
    public class PlayerPrefDevicePersistence : IDeviceNamePersistence
    {
        private readonly string key;

        public PlayerPrefDevicePersistence(string key) => this.key = key;

        public string GetSavedDeviceNameSetting() => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;

        /// <summary>The first microphone of the machine, or "Default" when it has none.</summary>
        public string GetDefaultDeviceName() => Microphone.devices.FirstOrDefault() ?? "Default";

        public void SaveDeviceName(string deviceName)
        {
            PlayerPrefs.SetString(key, deviceName);
            PlayerPrefs.Save();
        }
    }

    /// <summary>How the voice is recorded: its gain, the automatic volume and the voice detection's sensitivity.</summary>
    public class RecordingSettings
    {
        public float AmplificationMultiplication = 1f;
        public bool AutomaticVolumeControl;
        public float Sensitivity;

        public RecordingSettings Copy() => (RecordingSettings)MemberwiseClone();
    }

    /// <summary>
    /// The voice chat's microphone: the device used, how it records, push-to-talk, the voice
    /// channels it is in and the mic test. Calls made before it is set up wait for it.
    /// </summary>
    public class MicController : Singleton<MicController>
    {
        /// <summary>The names of the microphones offered to the player.</summary>
        public static List<string> devOptions = new List<string>();

        private static readonly List<Action> whenInitialized = new List<Action>();

        public static bool IsInitialized { get; private set; }

        private IDeviceNamePersistence deviceNamePersistence;
        private RecordingSettings recordingSettings = new RecordingSettings();

        public bool PushToTalk { get; set; } = true;

        public string FocusedDeviceName { get; private set; } = "";

        public int BitRate { get; private set; } = 30000;

        public OpusCodec.FrameDuration FrameDuration { get; private set; } = OpusCodec.FrameDuration.Frame20ms;

        public bool InVoiceChannel { get; private set; }

        public bool IsTestingMic { get; private set; }

        /// <summary>Where the mic test's echo channel is (its position on the map).</summary>
        public (float, float) EchoChannelPosition { get; private set; }

        /// <summary>The last level sent to check the voice input (0 to 1).</summary>
        public float LastInputLevel { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            IsInitialized = true;
            var pending = whenInitialized.ToArray();
            whenInitialized.Clear();
            foreach (var action in pending)
                action();
        }

        /// <summary>Runs the action once the microphone is set up (at once when it is).</summary>
        public static void WhenInitialized(Action action)
        {
            if (IsInitialized) action();
            else whenInitialized.Add(action);
        }

        public IDeviceNamePersistence GetDeviceNamePersistence() => deviceNamePersistence;

        public void SetDeviceNamePersistence(IDeviceNamePersistence persistence) => deviceNamePersistence = persistence;

        public List<string> GetAvailableDevices() => Microphone.devices.ToList();

        /// <summary>Records with the named microphone (and keeps the choice).</summary>
        public void FindMic(string deviceName)
        {
            FocusedDeviceName = deviceName ?? "";
            deviceNamePersistence?.SaveDeviceName(FocusedDeviceName);
        }

        /// <summary>Sets the encoder's bit rate and frame duration; the callback hears the outcome.</summary>
        public void PushSetMicProperties(int bitRate, OpusCodec.FrameDuration frameDuration, Action<bool, string> callback = null)
        {
            BitRate = bitRate;
            FrameDuration = frameDuration;
            callback?.Invoke(true, $"bit rate {bitRate}, frame {frameDuration}");
        }

        /// <summary>Leaves the voice channels; the callback hears the outcome.</summary>
        public void PushExitChannels(Action<bool, string> callback)
        {
            bool wasIn = InVoiceChannel;
            InVoiceChannel = false;
            callback?.Invoke(true, wasIn ? "left the voice channels" : "not in a voice channel");
        }

        public void JoinVoiceChannel() => InVoiceChannel = true;

        public void PushTestingMic(bool testing) => IsTestingMic = testing;

        /// <summary>Moves to (or back from) the mic test's echo channel at the position; the callback hears where it is.</summary>
        public void ToggleMicTesting((float, float) echoPosition, Action<string> callback)
        {
            EchoChannelPosition = echoPosition;
            IsTestingMic = !IsTestingMic;
            callback?.Invoke(IsTestingMic ? "echo channel" : "room channel");
        }

        public RecordingSettings GetRecordingSettings() => recordingSettings.Copy();

        public void PushRecordingSettings(RecordingSettings settings) => recordingSettings = settings.Copy();

        /// <summary>Sends a level through the voice input, as the mic test does.</summary>
        public void CheckVoiceInput(float level) => LastInputLevel = Mathf.Clamp01(level);
    }
}
